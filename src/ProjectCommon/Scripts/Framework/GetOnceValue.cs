namespace VeldaTix.Framework
{
    /// <summary>
    /// A value handed on once: reading Value gives it and puts the initial value back; Peek reads without taking.
    /// </summary>
    public class GetOnceValue<T>
    {
        readonly T initial;
        T value;

        public GetOnceValue(T initial)
        {
            this.initial = initial;
            value = initial;
        }

        public T Value
        {
            get
            {
                T v = value;
                value = initial;
                return v;
            }
            set { this.value = value; }
        }

        public T Peek
        {
            get { return value; }
        }
    }
}
