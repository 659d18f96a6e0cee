/*
 * Destroys its own game object on the first frame its particle system is not playing.
 */
using UnityEngine;

public class ParticleDelete : MonoBehaviour {

  ParticleSystem ps;

  void Start() {
    ps = GetComponent<ParticleSystem>();
  }

  void Update() {
    if( ps.isPlaying == true ) {
      return;
    }

    Destroy( this.gameObject );
  }
}
