/*
 * Holds a string Prop and two untyped values, valA and valB, each backed by a private field, with
 * no further logic.
 */
namespace QuadaNix.PeriodicTask.ExtensionMethods
{
    public class Variance
    {
        private string _prop;
        private object _valA;
        private object _valB;

        public string Prop { get { return _prop; } set { _prop = value; } }
        public object valA { get { return _valA; } set { _valA = value; } }
        public object valB { get { return _valB; } set { _valB = value; } }
    }
}
