// Stand-in for the input and minimap plug-ins (CN Controls joystick, drag gesture recognizer, bl minimap): the host feeds input.
using System;
using UnityEngine;

namespace CnControls
{
    public class SimpleJoystick : MonoBehaviour
    {
        public Vector2 axes;
        public void Reset() { axes = Vector2.zero; }
    }
}

public class DragGesture
{
    public Vector2 DeltaMove;
}

public class DragRecognizer : MonoBehaviour
{
    public event Action<DragGesture> OnGesture;

    // Host: one drag of deltaMove; a disabled or inactive recognizer recognizes nothing.
    public void Drag(Vector2 deltaMove)
    {
        if (isActiveAndEnabled) OnGesture?.Invoke(new DragGesture { DeltaMove = deltaMove });
    }
}

public class bl_MiniMap : MonoBehaviour
{
    public GameObject Target;
    public void SetTarget(GameObject target) { Target = target; }
}

public class bl_MiniMapItem : MonoBehaviour
{
    public bool isHidden;
    public Sprite Icon;
    public void HideItem() { isHidden = true; }
    public void SetIcon(Sprite icon) { Icon = icon; }
}

namespace KBHTList { internal static class Namespace { } }
namespace Hyper.ProTutor { internal static class Namespace { } }
