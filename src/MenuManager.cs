using UnityEngine;
/** MenuManager.cs **********************
 * 
 * */
public class MenuManager : MonoBehaviour {
    // Start is called before the first frame update
    void Start() {
    }
    // Update is called once per frame
    void Update() {
        // Entry i unlocks once this object's x reaches -4.5 - 1.5*i, e.g. entry 2 at -7.5; entries
        // are only ever shown here, never hidden again.
        float curPosCheck = -4.5f;
        for(int index=0; index<gv.core.entries.Count; curPosCheck -= 1.5f, index++) {
            var go = gv.core.entries[index].gameObject;
            if(gameObject.transform.position.x > curPosCheck) {
                continue;
            }
            else {
                go.SetActive(true);
            }
        }

    }

    /**
     * Update Menu
     * 
     * */
    public void UpdateMenu(bool _soft=true) {
        // Every entry must carry an EntryManager, since GetComponent returning null would throw
        // here.
        for(int i=0; i<gv.core.entries.Count; i++) {
            var em = gv.core.entries[i].gameObject.GetComponent<EntryManager>();
            em.UpdateState(_soft);
        }

    }
}
