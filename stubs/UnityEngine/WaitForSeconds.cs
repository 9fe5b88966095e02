// Engine stand-in: yielded by a coroutine to resume once that many seconds of Time.time have passed.
namespace UnityEngine {
	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}
}
