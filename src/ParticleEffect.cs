/*
 * Fires a single particle on each enable for systems not set to play on awake, and when timeLimit
 * is positive, deactivates itself timeLimit seconds later.
 */
using UnityEngine;

public class ParticleEffect : MonoBehaviour {
    public int timeLimit;

    private ParticleSystem myParticle;

    void Awake()
    {
        myParticle = GetComponent<ParticleSystem>();
    }

    void OnEnable () {
        if(!myParticle.playOnAwake)
        {
            myParticle.Emit(1);
        }

	    if(timeLimit > 0)
        {
            Invoke("SetFalse",timeLimit);
        }
	}

    private void SetFalse()
    {
        gameObject.SetActive(false);
    }
}
