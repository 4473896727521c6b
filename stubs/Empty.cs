// Stand-ins for TextMeshPro and Unity UI: Manager04/05 import them and use nothing.
namespace TMPro { }
namespace UnityEngine.UI { }
