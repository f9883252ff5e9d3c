/*
 * Plays a short on-screen countdown before play resumes, showing _numbers[2], [1] and [0] in turn
 * over 1.5 seconds of unscaled time. It then destroys itself, and OnDestroy calls
 * Game.Instance.setPlay. One frame after Start it also calls IxviRo's EnterGame.
 */
using System.Collections;
using UnityEngine;

public class GuiCountDown : MonoBehaviour {

	[SerializeField]
	private GameObject[] _numbers = null;
	private float _timer;
	[SerializeField]
	private AnimationClip _animation = null;

	private float _interval;
	private float _timerCheck;
	private int _seconds=2;
	private float _timeContinue=1.5f;

	private void Start(){
		
		StartCoroutine (RemoveBanner ());

		GetComponent<Animation> () [_animation.name].speed = 2/Time.timeScale;

		foreach (GameObject g in _numbers) {
			g.SetActive(false);
		}

		_timer = _timeContinue - 0.1f;
		// 1.5 / 3 gives 0.5 s per number: the timer starts at 1.4, switches to [1] below 1.0 and
		// to [0] below 0.5.
		_interval = _timeContinue/(_seconds+1);
		_numbers[_seconds].SetActive(true);
		GetComponent<Animation>().Play();

	}

	private IEnumerator RemoveBanner() {
		yield return null;
		IxviRo.GetInstance().EnterGame();
	}

	private void Update(){

		if (_timer>=0) {

			if(_timer < _seconds*_interval){
				foreach (GameObject g in _numbers) {
					g.SetActive(false);
				}
				_seconds--;
				if(_seconds>=0){
					_numbers[_seconds].SetActive(true);
				}
				_timerCheck-=_interval;
				GetComponent<Animation>().Play();
			} 

			// A frame longer than 0.2 s counts as only 0.016 s.
			if (Time.unscaledDeltaTime>0.2f) {
				_timer-=0.016f; 
			} else {
				_timer-=Time.unscaledDeltaTime;
			}
			
		} else {
			//llamar a play
			Destroy (gameObject);
		}
	}

	public void OnDestroy(){
		Game.Instance.setPlay (true, false);
	}
}
