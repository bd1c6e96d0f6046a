/*
 * Holds rate-box settings; UseIOSReview starts false until a caller sets it.
 */
namespace PaperPlaneTools {
	public class RateBoxSettings {

		public RateBoxSettings () {
			UseIOSReview = false;
		}

		public bool UseIOSReview { get; set; }
	}
}
