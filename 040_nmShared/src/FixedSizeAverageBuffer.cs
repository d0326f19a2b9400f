/*
 * Keeps a moving average over the most recent values in a circular array of fixed capacity. Add
 * updates a running sum, so Average needs no loop. Once the buffer is full, each new value
 * overwrites the oldest. ToArray returns the values from oldest to newest.
 */
using System;

namespace nmShared
{
    public sealed class FixedSizeAverageBuffer
    {
        private readonly double[] _buffer;
        private readonly int _capacity;
        private int _count;
        /// <summary>
        /// This is the next slot to write. Once the buffer is full, it is also the slot that holds
        /// the oldest value.
        /// </summary>
        private int _nextIndex;
        private double _sum;

        public FixedSizeAverageBuffer(int capacity)
        {
            if (capacity <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(capacity), "Ёмкость должна быть больше нуля.");
            }

            _capacity = capacity;
            _buffer = new double[capacity];
            _count = 0;
            _nextIndex = 0;
            _sum = 0.0;
        }

        public int Capacity
        {
            get { return _capacity; }
        }

        public int Count
        {
            get { return _count; }
        }

        public bool IsFull
        {
            get { return _count == _capacity; }
        }

        public double Average
        {
            get
            {
                // An empty buffer reports 0 instead of dividing by zero.
                if (_count == 0)
                {
                    return 0.0;
                }

                return _sum / _count;
            }
        }

        public double Sum
        {
            get { return _sum; }
        }

        public void Add(double value)
        {
            if (_count < _capacity)
            {
                _buffer[_nextIndex] = value;
                _sum += value;
                _count++;
                _nextIndex++;

                if (_nextIndex == _capacity)
                {
                    _nextIndex = 0;
                }
            }
            else
            {
                // Subtracting the value being overwritten keeps _sum equal to the total of exactly
                // _capacity values. With capacity 3 holding 1,2,3, Add(4) gives a sum of 9 and an
                // average of 3.
                double oldest = _buffer[_nextIndex];
                _sum -= oldest;
                _sum += value;
                _buffer[_nextIndex] = value;

                _nextIndex++;
                if (_nextIndex == _capacity)
                {
                    _nextIndex = 0;
                }
            }
        }

        public void Clear()
        {
            Array.Clear(_buffer, 0, _buffer.Length);
            _count = 0;
            _nextIndex = 0;
            _sum = 0.0;
        }

        public double[] ToArray()
        {
            double[] result = new double[_count];

            if (_count == 0)
            {
                return result;
            }

            // Until the first wrap, the values sit in slots 0.._count-1 in insertion order.
            if (_count < _capacity)
            {
                Array.Copy(_buffer, 0, result, 0, _count);
            }
            else
            {
                // With capacity 4 and _nextIndex 1, slots 1..3 are copied first, then slot 0.
                int tailCount = _capacity - _nextIndex;
                Array.Copy(_buffer, _nextIndex, result, 0, tailCount);
                Array.Copy(_buffer, 0, result, tailCount, _nextIndex);
            }

            return result;
        }
    }
}
