// Stand-in for the enums of the outside FlexCell grid library (FlexCell.dll): only the members
// the callers name. Where callers spell one kind of cell two ways, both names are kept.
namespace FlexCell
{
	public enum CellTypeEnum
	{
		TextBox,
		ComboBox,
		CheckBox,
		CheckBoxTextDisplay,
		Button,
		HyperLink,
		Calendar,
		Edit = TextBox,
		Combo = ComboBox,
		Hyperlink = HyperLink,
	}

	public enum AlignmentEnum
	{
		GridTopCenter,
		Center,
	}

	public enum BorderStyleEnum
	{
		FixedSingle,
		Single,
		FlatSingle,
		Light3D,
		Grey3D,
		Inset3D,
		Style3D,
	}

	public enum SelectionModeEnum
	{
		Free,
		ByRow,
	}

	public enum FocusRectEnum
	{
		Solid,
		Light,
	}

	public enum ScrollBarsEnum
	{
		Both,
		Vertical,
	}

	public enum MaskEnum
	{
		None,
		Number,
	}
}
