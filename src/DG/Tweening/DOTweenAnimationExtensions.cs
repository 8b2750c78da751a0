using DG.Tweening.Core;
using DG.Tweening.Core.Enums;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 1591
namespace DG.Tweening
{
    public static class DOTweenAnimationExtensions
    {
        /// <summary>Returns true if the given component is exactly type T or a subclass of T</summary>
        public static bool IsSameOrSubclassOf<T>(this Component t)
        {
            // Also true when T is an interface the component implements; false when t is null.
            return t is T;
        }
    }
}
