using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/** MiniSmasher.cs **************
 * 
 * */
public class MiniSmasher : MonoBehaviour
{
    /// <summary>
    /// Image list for this smasher; myID tells instances apart.
    /// </summary>
    public List<Image> smashers;
    public bool         isActive;
    public int          myID;
    // Start is called before the first frame update
    void Start() {
    }

    // Update is called once per frame
    void Update() {
    }
}
