using UnityEngine;
using UnityEngine.UI;

public class Scroller : BaseObj
{
    /// <summary>
    /// Adds a ScrollRect to this object; content is not used.
    /// </summary>
    public void Setup(BaseObj content) {
        this.gameObject.AddComponent<ScrollRect>();
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
