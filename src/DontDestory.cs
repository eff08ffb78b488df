using UnityEngine;
using UnityEngine.SceneManagement;

public class DontDestory : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Passing the component still keeps its whole GameObject across scene loads.
        DontDestroyOnLoad(this);
    }

}
