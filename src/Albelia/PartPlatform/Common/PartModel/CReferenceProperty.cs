/*
 * A part property whose value lives in another CPartProperty: Value, StringValue, NumberValue,
 * BooleanValue and ValueType all forward to that target. SetReference swaps in the target and
 * applies InitValue, while IsReadOnlyForUser and ReferenceName stay on this object.
 */
namespace Albelia.PartPlatform.Common.PartModel
{
    using System;
    using System.Runtime.InteropServices;

    [Serializable, ClassInterface(ClassInterfaceType.None)]
    public class CReferenceProperty : CPartProperty, IPartProperty
    {
        /// <summary>
        /// Starts as a fresh standalone property so values can be read and written before
        /// SetReference is called.
        /// </summary>
        private CPartProperty m_OtherProp = new CPartProperty();
        private string m_ReferenceName = string.Empty;
        private object m_InitValue;
        private bool m_IsReadOnlyForUser;

        public CReferenceProperty()
        {
        }

        public CReferenceProperty(string AName) : base(AName)
        {
        }

        public object InitValue
        {
            get { return this.m_InitValue; }
            set { this.m_InitValue = value; }
        }

        public string ReferenceName
        {
            get { return this.m_ReferenceName; }
            set { this.m_ReferenceName = value; }
        }

        public override object Value
        {
            get { return this.m_OtherProp.Value; }
            set { this.m_OtherProp.Value = value; }
        }

        public override string StringValue
        {
            get { return this.m_OtherProp.StringValue; }
            set { this.m_OtherProp.StringValue = value; }
        }

        public override double NumberValue
        {
            get { return this.m_OtherProp.NumberValue; }
            set { this.m_OtherProp.NumberValue = value; }
        }

        public override bool BooleanValue
        {
            get { return this.m_OtherProp.BooleanValue; }
            set { this.m_OtherProp.BooleanValue = value; }
        }

        /// <summary>
        /// Kept on this object, not forwarded, so the target's own read-only setting is neither
        /// read nor changed.
        /// </summary>
        public override bool IsReadOnlyForUser
        {
            get { return this.m_IsReadOnlyForUser; }
            set { this.m_IsReadOnlyForUser = value; }
        }

        public override PartPropertyType ValueType
        {
            get { return this.m_OtherProp.ValueType; }
        }

        /// <summary>
        /// Replaces the target, and values written to the old target are not carried over. A
        /// non-null InitValue is written to the new target and IsModified is then cleared, so the
        /// initial value is not reported as a change; with InitValue null the target keeps its own
        /// value.
        /// </summary>
        public void SetReference(CPartProperty AProp)
        {
            this.m_OtherProp = AProp;
            if (this.m_InitValue != null)
            {
                this.m_OtherProp.Value = this.InitValue;
                this.m_OtherProp.IsModified = false;
            }
        }
    }
}
