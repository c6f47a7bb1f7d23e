namespace Pelteza.Helper {
	/// <summary>
	/// What a protected image holds.
	/// </summary>
	public class ProtectedImages {

		/// <summary>
		/// The kinds of image, as a protected image stores them in its trailer.
		/// </summary>
		public enum Type
		{
			/// <summary>
			/// No picture.
			/// </summary>
			MAIN = 0,
			/// <summary>
			/// A picture that is not protected.
			/// </summary>
			SOURCE = 1,
			/// <summary>
			/// A signed JPEG.
			/// </summary>
			JPEGSIGN = 2,
			/// <summary>
			/// An encrypted JPEG.
			/// </summary>
			JPEGENCRYPT = 3,
			/// <summary>
			/// An encrypted and signed JPEG.
			/// </summary>
			JPEGENSIGN = 4
		} ;
	}
}
