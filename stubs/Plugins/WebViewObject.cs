// Stand-in for the web view plugin (see README): TManager only declares fields of this type.
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
}
