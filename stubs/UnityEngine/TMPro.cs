// Stand-in for the Unity engine's TextMesh Pro package: TextMeshProUGUI.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text { get; set; } = "";
    }
}
