// Stand-in for Infragistics.Win.UltraWinDataSource of the outside Infragistics WinForms library:
// a data source component holding the columns of its band, as the designers set them.
using System.Collections.Generic;
using System.ComponentModel;

namespace Infragistics.Win.UltraWinDataSource
{
	public class UltraDataColumn
	{
		public UltraDataColumn(string AKey)
		{
			Key = AKey;
		}

		public string Key { get; private set; }
	}

	public class UltraDataColumnsCollection : List<UltraDataColumn>
	{
		/// <summary>Adds each UltraDataColumn given; other objects are skipped.</summary>
		public void AddRange(object[] AColumns)
		{
			foreach (object column in AColumns)
				if (column is UltraDataColumn)
					Add((UltraDataColumn)column);
		}
	}

	public class UltraDataBand
	{
		private readonly UltraDataColumnsCollection m_Columns = new UltraDataColumnsCollection();

		public UltraDataColumnsCollection Columns
		{
			get { return m_Columns; }
		}
	}

	public class UltraDataSource : Component, ISupportInitialize
	{
		private readonly UltraDataBand m_Band = new UltraDataBand();

		public UltraDataSource(IContainer AContainer)
		{
			if (AContainer != null)
				AContainer.Add(this);
		}

		public UltraDataBand Band
		{
			get { return m_Band; }
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}
	}
}
