/*
 * Carries the fields of one loaded native ad, copied one by one from the load-success callback and
 * passed as the success event's argument. Strings stay null and ints stay zero until set.
 */
using System;

namespace DraraVo.NativeAd
{	
	public class NativeAdModel : EventArgs
	{
		public NativeAdModel ()
		{
		}

		public string title { get; set; }
		public string iconImgURL { get; set; }
		public int iconHeight { get; set; }
		public int iconWidth { get; set; }
		public string summary_description { get; set; }
		public string detail_description { get; set; }
		public string screenshotsImgURL { get; set; }
		public int screenShotsHeight { get; set; }
		public int screenShotsWidth { get; set; }
		public string rating { get; set; }
		public string action { get; set; }
	}
}
