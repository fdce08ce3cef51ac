using System.Collections.Generic;
using EvtenexConf.Core;

namespace MultinV5.Firmware
{
	/// <summary>
	/// Firmware catalog. The maps are embedded in the assembly resources
	/// (FirmwareMaps) and exposed through the shared catalog
	/// (JalmeZa.Core.FirmwareMapCatalog).
	///
	/// <para>The instance is private; the static members are a pass-through API.</para>
	/// </summary>
	public static class FirmwareCatalog
	{
		/// <summary>Private (contract preserved): static pass-through.</summary>
		private static readonly FirmwareMapCatalog
			_catalog = new(typeof(FirmwareCatalog).Assembly, "Multin V5", ".FirmwareMaps.");

		/// <summary>Gets the versions.</summary>
		/// <value>The versions.</value>
		public static IReadOnlyList<FirmwareVersionInfo>  Versions => _catalog.Versions;

		/// <summary>Gets the latest.</summary>
		/// <value>The latest.</value>
		public static FirmwareVersionInfo  Latest   => _catalog.Latest;

		/// <summary>By id.</summary>
		/// <param name="id">Input value.</param>
		/// <returns>The result.</returns>
		public static FirmwareVersionInfo  ById(string id) => _catalog.ById(id);

		/// <summary>all known sids.</summary>
		/// <returns>The result.</returns>
		public static IEnumerable<ushort>  AllKnownSids()  => _catalog.AllKnownSids();

		/// <summary>Resolve.</summary>
		/// <param name="sid">Input value.</param>
		/// <returns>The result.</returns>
		public static FirmwareVersionInfo  Resolve(ushort sid) => _catalog.Resolve(sid);

		/// <summary>Create model.</summary>
		/// <param name="sid">Input value.</param>
		/// <returns>The result.</returns>
	 	public static ConfigurationModel   CreateModel(ushort sid) => _catalog.CreateModel(sid);

		/// <summary>Create model.</summary>
		/// <param name="id">Input value.</param>
		/// <returns>The result.</returns>
	 	public static ConfigurationModel   CreateModel(string id)  => _catalog.CreateModel(id);
	}
}
