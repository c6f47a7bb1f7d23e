namespace Pelteza.Helper {
	/// <summary>
	/// Definition of all algorithms in the classes
	/// </summary>
	public class AlgorithmList {

		/// <summary>
		///  Asymmetric algorithms.
		/// </summary>
		public enum Assymetric 
		{
			/// <summary>
			/// With RSA.
			/// </summary>
			RSA = 0, 
			/// <summary>
			/// With GOSTRF94.
			/// </summary>
			GOSTRF94 = 1, 
			/// <summary>
			/// With GOSTRF2001.
			/// </summary>
			GOSTRF2001 = 2, 
			/// <summary>
			/// With USDST.
			/// </summary>
			USDST = 3, 
			/// <summary>
			/// With STBRB.
			/// </summary>
			STBRB = 4
		} ;

		/// <summary>
		///  Hash Algorithm
		/// </summary>
		public enum Hash 
		{
			/// <summary>
			/// With MD5.
			/// </summary>
			MD5 = 0, 
			/// <summary>
			/// with SHA1.
			/// </summary>
			SHA1 = 1, 
			/// <summary>
			/// with GOSTRF94.
			/// </summary>
			GOSTRF94 = 2, 
			/// <summary>
			/// With USDST.
			/// </summary>
			USDST = 3, 
			/// <summary>
			/// with STBRB.
			/// </summary>
			STBRB = 4
		} ;

		/// <summary>
		///  Key Exchange algorithm.Used to Agree key.
		/// </summary>
		public enum KeyExchange 
		{
			/// <summary>
			/// With RSA.
			/// </summary>
			RSA = 0, 
			/// <summary>
			/// With DIH.
			/// </summary>
			DIH = 1
		} ;

		/// <summary>
		///  Symmetric Algorithms.
		/// </summary>
		public enum Symmetric 
		{
			/// <summary>
			/// With Rijndael.
			/// </summary>
			RIJNDAEL = 0, 
			/// <summary>
			/// Aes.
			/// </summary>
			AES = 1, 
			/// <summary>
			/// Gost.
			/// </summary>
			GOST = 2
		} ;
		/// <summary>
		/// SHA1 definition.
		/// </summary>
		public static string SHA1 = "SHA1";
	}
}
