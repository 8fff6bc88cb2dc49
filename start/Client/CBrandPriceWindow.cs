using System.Windows.Forms;
using Albelia.PartPlatform.Client;

namespace Client
{
	/// <summary>
	/// BrandPriceTool's main window: 013 holds no window but the brand list that
	/// CBrandPriceApp.ShowBrandList opens, so this one opens it when shown and closes after it.
	/// </summary>
	public class CBrandPriceWindow : Form
	{
		public CBrandPriceWindow(CBrandPriceApp AApp)
		{
			Shown += delegate { AApp.ShowBrandList(); Close(); };
		}
	}
}
