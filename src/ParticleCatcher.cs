using UnityEngine;

public class ParticleCatcher : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Particle hits are received but ignored.
    /// </summary>
    private void OnParticleCollision(GameObject other) {
    }
}
