/*
 * Plays the egg-opening reveal as one timed coroutine: the egg tween starts at once, at 0.8 s come
 * the drop and charge sounds with stomp dust and line particles, at 2.2 s the smoke, dust and the
 * two halves' tweens, and at 2.95 s the completion sound and burst.
 */
using System.Collections;
using UnityEngine;

public class GachaEgg : MonoBehaviour {

    public EasyTween thisTween;
    public EasyTween egg1Tween, egg2Tween;

    [Space]
    public ParticleSystem eggLineParticle;
    public ParticleSystem[] dustPaticles;

    [Space]
    public ParticleSystem openParticle;
    public ParticleSystem stompDustPaticles1, stompDustPaticles2;

    [Space]
    public AudioClip effecDrop;
    public AudioClip effecOpenSmoke, effecComplete, effecCharge;

	/// <summary>
	/// Must be run through StartCoroutine, since calling it directly only creates the iterator and
	/// plays nothing.
	/// </summary>
	public IEnumerator IEEggOpen() {
		thisTween.OpenCloseObjectAnimation ();

		yield return new WaitForSeconds (0.8f);

		Singleton <SoundManager>.singleton. SEPlay (effecDrop);
        Singleton<SoundManager>.singleton.SEPlay(effecCharge);
		stompDustPaticles1.Play ();
		stompDustPaticles2.Play ();
        eggLineParticle.Play();

		yield return new WaitForSeconds (1.4f);

		Singleton <SoundManager>.singleton. SEPlay (effecOpenSmoke);
		for (int i = 0; i < dustPaticles.Length; i++) {
			dustPaticles [i].Play ();
		}
        egg1Tween.OpenCloseObjectAnimation();
        egg2Tween.OpenCloseObjectAnimation();

        yield return new WaitForSeconds (0.75f);

        Singleton<SoundManager>.singleton.SEPlay(effecComplete);
        openParticle.Play ();
	}
}
