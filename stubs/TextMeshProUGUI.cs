// Stand-in text component: it holds its text and draws nothing.
namespace TMPro;

public class TextMeshProUGUI : UnityEngine.Component { public string text = ""; }
