/*
 * Declares a single-value projectile mode enum, callback delegate types and a Projectile component
 * with no members of its own.
 */
using System;
using UnityEngine;

namespace JalriTec
{
    public enum ProjectileMode
    {
        Spheremarch
    }
    /// <summary>
    /// Callbacks of this type receive the Projectile instance they concern.
    /// </summary>
    public delegate void ProjectileFunc(Projectile thisBall);
    public delegate void UserDataFunc(System.Object userData);
    public delegate void VoidFunc();
}

namespace JalriTec
{
    public class Projectile : MonoBehaviour
    {
    }
}
