// Stands in for UnityEngine.Mesh, MeshFilter and TextMesh: data holders (a TextMesh shows its text in the screen dump); nothing is drawn.
namespace UnityEngine
{
    public sealed class Mesh : Object { }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }

        public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
    }

    public sealed class TextMesh : Component, IDumpable
    {
        public string text { get; set; } = "";
        public float characterSize { get; set; } = 1f;

        string IDumpable.Describe() { return "\"" + text + "\""; }
    }
}
