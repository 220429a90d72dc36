/*
 * Plays a two-round logo animation on a UI Image, driven frame by frame from Update: one full
 * clockwise turn, then a set of scale pulses, repeated once more. AnimateNow shows the image and
 * starts the sequence. StopAllAnim cancels it and restores the scale. While SpinningScene reports
 * spinningMovedFarEnoughToStart, every step is paused. When the second pulse set ends, it calls
 * SpinningScene.LogoSpun.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace AssemblyCSharp
{
	public class AnimateLogo : MonoBehaviour
	{
		/// <summary>
		/// Turns per second; it is used only to fix deltaSpin on the first animated frame.
		/// </summary>
		public System.Single SpinTime;
		public System.Boolean StartAnimating;



		public System.Boolean PulsingOut;
		public System.Boolean PulsingIn;
		public System.Single PulsingTime;
		public System.Single PulseZoomFactor;
		/// <summary>
		/// Number of grow-and-shrink pulses in each round; a round ends when _pulsedQuantity
		/// reaches it.
		/// </summary>
		public System.Int32 PulseNumberTimes;
		System.Int32 _pulsedQuantity;

		System.Int32 _rotatedEnoughDegrees;

		System.Boolean _readyToFinishRotation;

		/// <summary>
		/// Degrees turned per frame, taken from that first frame's deltaTime and reused afterwards.
		/// For example, SpinTime 1 at 0.016 s gives 5.76 degrees.
		/// </summary>
		System.Single deltaSpin;

		public System.Int32 pulseCount;
		public System.Boolean animate;

		SpinningScene spinScene;

		// Use this for initialization
		void Start()
		{
			spinScene = (SpinningScene)GameObject.FindObjectOfType (typeof(SpinningScene));
		}
		public void AnimateNow()
		{
			GetComponent<Image> ().enabled = true;
			pulseCount = 0;
			StartAnimating = true;
			animate = true;
		}

		public void TurnOff()
		{
			GetComponent<Image> ().enabled = false;
		}


		/// <summary>
		/// Clears the pulse counters and scale but leaves the rotation and its readiness counters
		/// as they are.
		/// </summary>
		public void StopAllAnim()
		{
			animate = false;
			_pulsedQuantity = 0;

			PulsingIn = false;
			PulsingOut = false;

			this.gameObject.transform.localScale = new Vector3 (1f, 1f, 1f); 
			GetComponent<Image> ().enabled = true;

			pulseCount = 0;
		}

		// Update is called once per frame
		void Update ()
		{
			if (animate) {
				// While SpinningScene sets this flag, the animation freezes in place rather than
				// ending.
				if (!spinScene.spinningMovedFarEnoughToStart) {
					if (deltaSpin == 0)
					{
						deltaSpin = (360 * SpinTime) * Time.deltaTime;
					}

					if (StartAnimating) {
						if(!PulsingOut && !PulsingIn) {
							float rot = 360 - this.gameObject.transform.eulerAngles.z;

							// The snap happens when less than two steps remain to reach 360.
							// Starting from 0, the first step leaves z at 354.24, so rot is 5.76,
							// which already passes the test. That is why _readyToFinishRotation
							// must also be set, which first happens after four turning frames.
							if (rot <= deltaSpin * 2 && _readyToFinishRotation) {

								PulsingOut = true;

								//set spin to 0;
								Vector3 rotation = this.gameObject.transform.eulerAngles;
								rotation.z = 0;
								this.gameObject.transform.eulerAngles = rotation;

								_rotatedEnoughDegrees = 0;
								_readyToFinishRotation = false;
							} else {
								this.gameObject.transform.Rotate(0, 0, deltaSpin * -1);
								_rotatedEnoughDegrees +=1;

								if (_rotatedEnoughDegrees > 3) {
									_readyToFinishRotation = true;
								}
							}
						}
					}

					if (PulsingOut) {
						//calculate pulsesize


						float factor = GetPulseFactor ();

						//grow
						Vector3 position = this.gameObject.transform.localScale;

						position.x +=factor;
						position.y += factor;

						this.gameObject.transform.localScale = position;

						// Once the x scale reaches 1 + PulseZoomFactor, the pulse reverses. With
						// PulseZoomFactor 0.5 and PulsingTime 0.25, growth is 2 units per second,
						// so the peak of 1.5 comes after about 0.25 s.
						if (position.x >= PulseZoomFactor + 1) {
							PulsingOut = false;
							PulsingIn = true;
						}
					} 

					if (PulsingIn) {

						//calculate pulsesize
						float factor = GetPulseFactor ();

						Vector3 position = this.gameObject.transform.localScale;

						position.x -= factor;
						position.y -= factor;

						// This looks one step ahead, so the scale is snapped to exactly 1 and
						// never drawn below it.
						if (position.x - factor <= 1) {
							//reset in
							_pulsedQuantity += 1;
							if (_pulsedQuantity == PulseNumberTimes) {
								//reset pulsed quantity

								_pulsedQuantity = 0;

								PulsingIn = false;
								PulsingOut = false;

								//set pulsing to 0
								position.x = 1f;
								position.y = 1f;
								this.gameObject.transform.localScale = position;


								pulseCount += 1;

								// StartAnimating stays true, so after the first round the spin
								// begins again; the animation finishes only after the second
								// round.
								if (pulseCount == 2) {
									pulseCount = 0;
									animate = false;
									AnimFinished();
								}
							} else {
								PulsingIn = false;
								PulsingOut = true;

								position.x = 1f;
								position.y = 1f;
								this.gameObject.transform.localScale = position;
							}
						} else {
							this.gameObject.transform.localScale = position;
						}
					}
				}
			}
		}

		float GetPulseFactor()
		{
			float result = (PulseZoomFactor / PulsingTime) * Time.deltaTime;

			return result;
		}

		void AnimFinished ()
		{
			SpinningScene animLogo = (SpinningScene)GameObject.FindObjectOfType (typeof(SpinningScene));

			animLogo.LogoSpun ();
		}
	}
}
