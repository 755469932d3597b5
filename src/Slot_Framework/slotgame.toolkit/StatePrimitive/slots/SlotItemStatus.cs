/*
 * Wraps an array so that an index past its end wraps back around. SetArray must be called before
 * Pick.
 */
namespace slotgame.toolkit
{
    /// <summary>
    /// 一个方向循环数组，当方向反向传入的步数比较小，或者比另一个方向下标
    /// 走出一个循环范围时，数组下标是合适的。
    /// 例如左右d>0表示左？d<0表示右,小幅度调整时在d=0的地方移动时，会出现显示符号的方向变化，调用层无法知道真实的方向。
    /// </summary>
    public class LoopArray<T>
    {
        private T[] array;
        public LoopArray() { }
        public void SetArray(T[] array)
        {
            this.array = array;
        }
        public T Pick(int i)
        {
            // Indexes inside the array are used directly; larger ones wrap, so with 5 items index
            // 7 picks item 2.
            return i < array.Length ? array[i] : array[i % array.Length];
        }
    }
}
