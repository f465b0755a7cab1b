/*
 * A serializable slide holding its text, which starts empty rather than null, and a plain list
 * type for slides.
 */
using System;

namespace LorleDor.MMS
{
	[System.Serializable]
	internal class MMSSlide 
	{
		public string SlideText
		{
			get
			{ return this._slideText; }
			set
			{ this._slideText = value; }
		}
		private string _slideText = "";
	}
	
	internal class MMSSlides : System.Collections.Generic.List<MMSSlide>
	{
		
	}
}
