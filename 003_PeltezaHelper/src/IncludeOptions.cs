namespace Pelteza.Helper.Cms {
	/// <summary>
	/// Which certificates of the signer's chain a CMS signature carries.
	/// </summary>
	public enum IncludeOptions
	{
		/// <summary>
		/// No certificate.
		/// </summary>
		ExcludeAll = 0,
		/// <summary>
		/// The chain without its root.
		/// </summary>
		ExcludeRoot = 1,
		/// <summary>
		/// The signer's certificate only.
		/// </summary>
		IncludeEndCertOnly = 2,
		/// <summary>
		/// The whole chain.
		/// </summary>
		IncludeAll = 3,
		/// <summary>
		/// The chain without its root certificate.
		/// </summary>
		ChainNoRoot = 4
	} ;
}
