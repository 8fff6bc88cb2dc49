/*
 * Contract for a named tree view that exposes its root-node count and its UltraTree.
 */
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;

namespace welmeTra.Client
{
	public interface ITreeView
	{
		string Name
		{
			get;
			set;
		}

		int RootCount 
		{
			get; 
		}

		Infragistics.Win.UltraWinTree.UltraTree UltraTreeView
		{
			get;
		}
	}
}
