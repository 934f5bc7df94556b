// Stand-in for AliceScript (a script interpreter that is not rebuilt here): only the object
// model that WebSailing hands to scripts. A host calls functions and properties the way the
// interpreter would: CallFunction, GetProperty, SetProperty.
using System;
using System.Collections.Generic;

namespace AliceScript
{
    public static class Alice
    {
        public static string AppName { get; set; }
    }

    /// <summary>The script being run; the stand-in parses nothing.</summary>
    public class ParsingScript
    {
    }

    public class DelegateObject
    {
        readonly Func<List<Variable>, Variable> function;
        public DelegateObject(Func<List<Variable>, Variable> function = null) { this.function = function; }
        public Variable Invoke(List<Variable> args, ParsingScript script, object instance)
        {
            return function == null ? new Variable(Variable.VarType.NONE) : function(args) ?? new Variable(Variable.VarType.NONE);
        }
    }

    public class Variable
    {
        public enum VarType { NONE, STRING, BOOLEAN, FUNCTION }
        public VarType Type { get; }
        public string String { get; }
        public bool Bool { get; }
        public DelegateObject Delegate { get; }

        public Variable(VarType type) { Type = type; if (type == VarType.FUNCTION) Delegate = new DelegateObject(); }
        public Variable(string value) { Type = VarType.STRING; String = value; }
        public Variable(bool value) { Type = VarType.BOOLEAN; Bool = value; }
        public Variable(DelegateObject function) { Type = VarType.FUNCTION; Delegate = function; }

        public bool AsBool()
        {
            return Type == VarType.BOOLEAN ? Bool : Type == VarType.STRING && bool.TryParse(String, out bool b) && b;
        }

        public string AsString()
        {
            return Type == VarType.BOOLEAN ? Bool.ToString() : String ?? "";
        }
    }

    public class FunctionBaseEventArgs : EventArgs
    {
        public List<Variable> Args { get; set; }
        public Variable Return { get; set; }
    }

    public class FunctionBase
    {
        public string Name { get; set; }
        public int MinimumArgCounts { get; set; }
        public event EventHandler<FunctionBaseEventArgs> Run;

        public Variable Evaluate(List<Variable> args)
        {
            if (args.Count < MinimumArgCounts)
            {
                throw new ArgumentException(Name + "には" + MinimumArgCounts + "個以上の引数が必要です");
            }
            var e = new FunctionBaseEventArgs { Args = args };
            Run?.Invoke(this, e);
            return e.Return ?? new Variable(Variable.VarType.NONE);
        }
    }

    public class PropertyGettingEventArgs : EventArgs
    {
        public Variable Value { get; set; }
    }

    public class PropertySettingEventArgs : EventArgs
    {
        public Variable Value { get; set; }
    }

    public class PropertyBase
    {
        public string Name { get; set; }
        public Variable Value { get; set; }
        public bool CanSet { get; set; }
        public bool HandleEvents { get; set; }
        public event EventHandler<PropertyGettingEventArgs> Getting;
        public event EventHandler<PropertySettingEventArgs> Setting;

        public Variable GetProperty()
        {
            if (!HandleEvents) return Value;
            var e = new PropertyGettingEventArgs { Value = Value };
            Getting?.Invoke(this, e);
            return e.Value;
        }

        public void SetProperty(Variable value)
        {
            if (!HandleEvents) { Value = value; return; }
            if (!CanSet) throw new InvalidOperationException(Name + "は読み取り専用です");
            Setting?.Invoke(this, new PropertySettingEventArgs { Value = value });
        }
    }

    /// <summary>An event property: assigning a function attaches it, Invoke calls every attached function.</summary>
    public class EventBase : PropertyBase
    {
        readonly List<Variable> handlers = new List<Variable>();

        public EventBase(string name)
        {
            Name = name;
            CanSet = true;
            HandleEvents = true;
            Setting += (sender, e) => handlers.Add(e.Value);
        }

        public Variable Invoke(List<Variable> args, ParsingScript script, object instance)
        {
            var result = new Variable(Variable.VarType.NONE);
            foreach (var handler in handlers)
            {
                result = handler.Delegate.Invoke(args, script, instance);
            }
            return result;
        }
    }

    public class ObjectBase
    {
        public string Name { get; set; }
        public Dictionary<string, FunctionBase> Functions { get; } = new Dictionary<string, FunctionBase>();
        public Dictionary<string, PropertyBase> Properties { get; } = new Dictionary<string, PropertyBase>();

        public ObjectBase(string name) { Name = name; }

        public void AddProperty(PropertyBase property) { Properties[property.Name] = property; }
        public Variable CallFunction(string name, params Variable[] args) { return Functions[name].Evaluate(new List<Variable>(args)); }
        public Variable GetProperty(string name) { return Properties[name].GetProperty(); }
        public void SetProperty(string name, Variable value) { Properties[name].SetProperty(value); }
    }
}

namespace AliceScript.NameSpaces
{
    /// <summary>Would load the interpreter's runtime library; the stand-in has none to load.</summary>
    public class Alice_Runtime
    {
        public void Main()
        {
        }
    }
}
