/*
 * At start, picks a label text by device language: the jp string on Japanese systems and the us
 * string on all others. An empty string leaves the label's existing text in place.
 */
using UnityEngine;

public class LocalizeController : MonoBehaviour
{
    [SerializeField]
    string jp;

    [SerializeField]
    string us;

    void Start()
    {
        UILabel label = GetComponent<UILabel>();

        switch (Application.systemLanguage)
        {
            case SystemLanguage.Japanese:
                if (label != null && jp.Length > 0)
                    label.text = jp;
                break;

            default:
                if (label != null && us.Length > 0)
                    label.text = us;
                break;
        }
    }
}
