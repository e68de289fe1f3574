using UnityEngine;
using UnityEngine.UI;

public class Test : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // This needs a Toggle on the same GameObject, otherwise GetComponent returns null and this
        // line throws.
        GetComponent<Toggle>().Select();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
