/*
 * Builds a one-line text form of an object from its public instance fields, then its public
 * instance properties. Each member is written as "name = value", with the value passed through
 * ObjectUtils.NullSafeToString. Build must run before ToString, and only once, since each run
 * appends to the same buffer. An object of type Foo with field a=1 and property B="x" gives "{ Foo
 * a = 1, B = x}".
 */
using System;
using System.Reflection;
using System.Text;

namespace Zalrevik
{
    internal class ReflectionToStringBuilder
    {
        private object _obj;
        private int _nAppendFields = 0;
        private string _fieldFormat = "{0} = {1}";
        private StringBuilder _buff = new StringBuilder();

        public ReflectionToStringBuilder(object obj)
        {
            this._obj = obj;
        }

        public void Build()
        {
            // A null object throws here, because GetType is called on it.
            var type = _obj.GetType();
            _buff.Append("{");
            _buff.Append($" {type.Name} ");
            foreach (var fieldInfo in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                var name = fieldInfo.Name;
                var fieldValue = fieldInfo.GetValue(_obj);
                AppendField(name, fieldValue);
            }

            foreach (var propertyInfo in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                // Indexed properties have no value without index arguments, so they are skipped.
                if (propertyInfo.GetIndexParameters().Length > 0) continue;
                var name = propertyInfo.Name;
                // A getter that throws surfaces from GetValue as TargetInvocationException.
                var fieldValue = propertyInfo.GetValue(_obj, null);
                AppendField(name, fieldValue);
            }

            _buff.Append("}");
        }

        private void AppendField(String name, object value)
        {
            // The counter goes up before the test, so every field after the first is preceded by ", ".
            _nAppendFields++;
            if (_nAppendFields > 1)
            {
                _buff.Append(", ");
            }

            _buff.Append(String.Format(_fieldFormat, name, ObjectUtils.NullSafeToString(value)));
        }

        public override String ToString()
        {
            return _buff.ToString();
        }
    }
}
