// Stand-in for the DOTween plug-in: the namespaces that src/ imports, and a DOTweenAnimation that only records the calls it gets (no tweening).
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core { internal static class CorePlaceholder { } }
namespace DG.Tweening.Core.Enums { internal static class EnumsPlaceholder { } }
namespace DG.Tweening.Plugins { internal static class PluginsPlaceholder { } }
namespace DG.Tweening.Plugins.Core.PathCore { internal static class PathCorePlaceholder { } }
namespace DG.Tweening.Plugins.Options { internal static class OptionsPlaceholder { } }

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        /// <summary>The names of the play calls received, in order ("DOPlay", "DOPlayForward", ...).
        /// A property, so a clone starts with its own empty list.</summary>
        public List<string> Calls { get; } = new List<string>();

        public void DOPlay() { Calls.Add("DOPlay"); }
        public void DOPlayForward() { Calls.Add("DOPlayForward"); }
        public void DOPlayBackwards() { Calls.Add("DOPlayBackwards"); }
        public void DORewind() { Calls.Add("DORewind"); }
    }
}
