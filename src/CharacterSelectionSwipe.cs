/*
 * Turns horizontal drags into next or previous steps of a CharacterSelectionController while a
 * touch is held, and plays the swipe sound on every drag event.
 */
using UnityEngine;

public class CharacterSelectionSwipe : MonoBehaviour
{
    public DragRecognizer drag;

    public float swipeSpeed = 10f;

    private float swipeOffSet = 10f;

	public CharacterSelectionController characterSelectionSelection;

    private bool isPlayerTouch;

    public AudioSource swipeSound;

    // Use this for initialization
    void Start()
    {
        drag.OnGesture += OnDrag;

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnDrag(DragGesture gesture)
    {
        swipeSound.Play();
        // A left drag goes to the next entry and a right drag to the previous one; setting the
        // controller's flag first blocks further swipes while it stays set, and zero x movement
        // does nothing.
        if (gesture.DeltaMove.x < 0 && !characterSelectionSelection.flag && isPlayerTouch)
        {
            characterSelectionSelection.flag = true;
            characterSelectionSelection.OnSwipeNext();
        }
        if (gesture.DeltaMove.x > 0  && !characterSelectionSelection.flag && isPlayerTouch)
        {
            characterSelectionSelection.flag = true;
            characterSelectionSelection.OnSwipePrevious();
        }
    }

    public void CheckPlayerTouch()
    {
        isPlayerTouch = true;
    }

    public void CheckPlayerTouchUp()
    {
        isPlayerTouch = false;
    }
}
