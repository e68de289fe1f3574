// Stand-in for UnityEngine.Rendering.SortingGroup: keeps its sorting settings (drawing is the renderer's part).
namespace UnityEngine.Rendering
{
    public sealed class SortingGroup : Behaviour
    {
        public int sortingLayerID { get; set; }
        public string sortingLayerName { get; set; }
        public int sortingOrder { get; set; }
    }
}
