namespace Albelia.PartPlatform.Services
{
	/// <summary>The T_Base_Sequence entities of the stat sorts (after PriceSequenceDefine's 80-85).</summary>
	public enum EDBSequence
	{
		SEQ_SORT_ID = 86,
		SEQ_STAT_SORT_ENTRY = 87
	}

	/// <summary>m_rec_state: LOCAL_DEL marks a row deleted.</summary>
	public enum ERecState
	{
		LOCAL_DEL = 1
	}
}
