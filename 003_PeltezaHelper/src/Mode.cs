namespace Pelteza.Helper {
	/// <summary>
	/// Defines what is allowed in the module.
	/// </summary>
	public class Mode {

		/// <summary>
		///  define la llava que s'utilitza.
		/// </summary>
		public enum KEYTYPE
		{
			/// <summary>
			/// Llava amb contrasenya.
			/// </summary>
			PASSWORD = 0,
			/// <summary>
			/// Llava amb certificat.
			/// </summary>
			CERTIFICATES = 1
		} ;

		/// <summary>
		/// Define el tipus de llicencia que utilitza el soft.
		/// </summary>
		public enum LICENSETYPE
		{
			/// <summary>
			/// La llicencia es per a prova.
			/// </summary>
			DEMO = 0, 
			/// <summary>
			/// la llicencia es normal.
			/// </summary>
			NORMAL = 1, 
			/// <summary>
			/// Stored as its numeric value like the other members, so adding or renumbering members
			/// changes what existing values mean; keep 0 and 1 as they are.
			/// </summary>
			BUYPKI = 2
		} ;
		/// <summary>
		/// Format de sortida.
		/// </summary>
		public enum OUTPUTFORMAT 
		{
			/// <summary>
			/// Base64.
			/// </summary>
			BASE64 = 0, 
			/// <summary>
			/// Hexadecimal.
			/// </summary>
			HEX = 1
		} ;

	}
}
