// Stand-in for TextMeshPro's TMP_Text: a component that holds its text.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text { get; set; }
    }
}
