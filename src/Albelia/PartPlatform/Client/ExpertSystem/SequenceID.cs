namespace Albelia.PartPlatform.Client.ExpertSystem
{
    /// <summary>
    /// Entity IDs (T_Base_Sequence.m_entityID) of the expert-system sequences used by MakeSequence.
    /// </summary>
    public enum SequenceID
    {
        SEQUENCE_ID_FACT_ID = 1,
        SEQUENCE_ID_RULE_ID = 2,
        SEQUENCE_ID_RULE_FACT_ID = 3
    }
}
