// Stand-in for MS.Script (ScriptControl, ScriptCalcItem, IMSScriptObject), the formula engine that
// 001 CPartStructBuilder and 028 CPartPlatform call. The library cannot be had; this hands the
// formulas on to the Jint JavaScript interpreter (NuGet "Jint"), read as JScript expressions.
// A name resolves in the default object (DutOt), then the constant object (ConstObject), then the
// objects named by SetPamp; "this" is the object named "this". An IMSScriptObject shows its
// properties by name through GetPropValue/SetPropValue. Numbers come back as Double, conditions
// as Boolean, texts as String.
using System;
using System.Collections.Generic;
using Jint;
using Jint.Native;
using Jint.Native.Object;
using Jint.Runtime.Descriptors;

namespace MS.Script
{
    /// <summary>
    /// An object whose named values a formula reads and writes.
    /// </summary>
    public interface IMSScriptObject
    {
        bool GetPropValue(string AName, out object Value);
        void SetPropValue(string AName, object Value);
    }

    /// <summary>
    /// Evaluates formulas against the default object, the constant object and the named objects.
    /// </summary>
    public class ScriptControl
    {
        private const string WrapperText =
            "(function(__n, __c, __d, __s) { with (__n) with (__c) with (__d) return eval(__s); })";

        private readonly Engine m_Engine = new Engine();
        private readonly JsValue m_Wrapper;
        private readonly Dictionary<string, object> m_Objects = new Dictionary<string, object>();
        private readonly List<ScriptCalcItem> m_Items = new List<ScriptCalcItem>();

        public ScriptControl()
        {
            m_Wrapper = m_Engine.Evaluate(WrapperText);
        }

        /// <summary>
        /// The object whose properties a formula names without a prefix.
        /// </summary>
        public object DutOt { get; set; }

        /// <summary>
        /// The object holding constants; read after the default object. Kept by Reset.
        /// </summary>
        public object ConstObject { get; set; }

        /// <summary>
        /// Drops the named objects, the default object and the calc items.
        /// </summary>
        public void Reset()
        {
            m_Objects.Clear();
            m_Items.Clear();
            DutOt = null;
        }

        /// <summary>
        /// Names an object for the formulas; a name given again takes the new object.
        /// </summary>
        public void SetPamp(string AName, object AObject)
        {
            m_Objects[AName] = AObject;
        }

        /// <summary>
        /// Drops the named objects.
        /// </summary>
        public void DeleteFiles()
        {
            m_Objects.Clear();
        }

        /// <summary>
        /// Drops the calc items.
        /// </summary>
        public void TickOutAll()
        {
            m_Items.Clear();
        }

        /// <summary>
        /// A calc item for the default object's property AName.
        /// </summary>
        public ScriptCalcItem AddCalcItem(string AName)
        {
            ScriptCalcItem item = new ScriptCalcItem(this, AName);
            m_Items.Add(item);
            return item;
        }

        public object Eval(string AExpression)
        {
            return ToClr(EvalJs(AExpression));
        }

        internal bool EvalCondition(string ACondition)
        {
            return Jint.Runtime.TypeConverter.ToBoolean(EvalJs(ACondition));
        }

        internal object GetDefaultValue(string AName)
        {
            object value = null;
            IMSScriptObject obj = DutOt as IMSScriptObject;
            if (obj != null)
                obj.GetPropValue(AName, out value);
            return value;
        }

        private JsValue EvalJs(string AExpression)
        {
            if (AExpression == null)
                throw new ArgumentNullException("AExpression");
            object self;
            m_Objects.TryGetValue("this", out self);
            JsValue named = new ScriptScope(m_Engine, this, m_Objects);
            JsValue constObj = ScopeOf(ConstObject);
            JsValue dutObj = ScopeOf(DutOt);
            return m_Engine.Invoke(m_Wrapper, ToJs(self), new object[] { named, constObj, dutObj, AExpression });
        }

        private JsValue ScopeOf(object AObject)
        {
            if (AObject == null)
                return new ScriptScope(m_Engine, this, null);
            return ToJs(AObject);
        }

        internal JsValue ToJs(object AValue)
        {
            if (AValue == null)
                return JsValue.Undefined;
            IMSScriptObject obj = AValue as IMSScriptObject;
            if (obj != null)
                return new ScriptObject(m_Engine, this, obj);
            return JsValue.FromObject(m_Engine, AValue);
        }

        internal static object ToClr(JsValue AValue)
        {
            if (AValue == null || AValue.IsNull() || AValue.IsUndefined())
                return null;
            if (AValue.IsBoolean())
                return AValue.AsBoolean();
            if (AValue.IsNumber())
                return AValue.AsNumber();
            if (AValue.IsString())
                return AValue.AsString();
            ScriptObject obj = AValue as ScriptObject;
            if (obj != null)
                return obj.Target;
            return AValue.ToObject();
        }
    }

    /// <summary>
    /// A value given by condition/expression pairs: the first pair whose condition holds gives it;
    /// with none, the property keeps its current value.
    /// </summary>
    public class ScriptCalcItem
    {
        private readonly ScriptControl m_Control;
        private readonly string m_Name;
        private readonly List<KeyValuePair<string, string>> m_Pairs = new List<KeyValuePair<string, string>>();

        internal ScriptCalcItem(ScriptControl AControl, string AName)
        {
            m_Control = AControl;
            m_Name = AName;
        }

        public string Name
        {
            get { return m_Name; }
        }

        public void InC(string ACondition, string AExpression)
        {
            m_Pairs.Add(new KeyValuePair<string, string>(ACondition, AExpression));
        }

        public object Eval()
        {
            foreach (KeyValuePair<string, string> pair in m_Pairs)
            {
                if (string.IsNullOrEmpty(pair.Key) || m_Control.EvalCondition(pair.Key))
                    return m_Control.Eval(pair.Value);
            }
            return m_Control.GetDefaultValue(m_Name);
        }
    }

    /// <summary>
    /// Shows an IMSScriptObject's properties to the script.
    /// </summary>
    internal sealed class ScriptObject : ObjectInstance
    {
        private readonly ScriptControl m_Control;
        internal readonly IMSScriptObject Target;

        internal ScriptObject(Engine AEngine, ScriptControl AControl, IMSScriptObject ATarget)
            : base(AEngine)
        {
            m_Control = AControl;
            Target = ATarget;
        }

        public override PropertyDescriptor GetOwnProperty(JsValue property)
        {
            object value;
            if (property.IsString() && Target.GetPropValue(property.AsString(), out value))
                return new PropertyDescriptor(m_Control.ToJs(value), true, true, true);
            return PropertyDescriptor.Undefined;
        }

        public override bool HasProperty(JsValue property)
        {
            return GetOwnProperty(property) != PropertyDescriptor.Undefined;
        }

        public override JsValue Get(JsValue property, JsValue receiver)
        {
            PropertyDescriptor desc = GetOwnProperty(property);
            return desc == PropertyDescriptor.Undefined ? JsValue.Undefined : desc.Value;
        }

        public override bool Set(JsValue property, JsValue value, JsValue receiver)
        {
            if (!property.IsString())
                return false;
            Target.SetPropValue(property.AsString(), ScriptControl.ToClr(value));
            return true;
        }
    }

    /// <summary>
    /// Shows the named objects (or nothing) as a scope.
    /// </summary>
    internal sealed class ScriptScope : ObjectInstance
    {
        private readonly ScriptControl m_Control;
        private readonly Dictionary<string, object> m_Objects;

        internal ScriptScope(Engine AEngine, ScriptControl AControl, Dictionary<string, object> AObjects)
            : base(AEngine)
        {
            m_Control = AControl;
            m_Objects = AObjects;
        }

        public override PropertyDescriptor GetOwnProperty(JsValue property)
        {
            object value;
            if (m_Objects != null && property.IsString() && m_Objects.TryGetValue(property.AsString(), out value))
                return new PropertyDescriptor(m_Control.ToJs(value), true, true, true);
            return PropertyDescriptor.Undefined;
        }

        public override bool HasProperty(JsValue property)
        {
            return GetOwnProperty(property) != PropertyDescriptor.Undefined;
        }

        public override JsValue Get(JsValue property, JsValue receiver)
        {
            PropertyDescriptor desc = GetOwnProperty(property);
            return desc == PropertyDescriptor.Undefined ? JsValue.Undefined : desc.Value;
        }

        public override bool Set(JsValue property, JsValue value, JsValue receiver)
        {
            if (m_Objects == null || !property.IsString())
                return false;
            m_Objects[property.AsString()] = ScriptControl.ToClr(value);
            return true;
        }
    }
}
