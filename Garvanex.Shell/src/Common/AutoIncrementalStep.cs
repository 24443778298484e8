/*
 * Holds a time step that grows in fixed amounts up to a ceiling. Each Increment adds the increment
 * time to Step and never lets it pass the maximum. Reset sets it back to zero.
 */
using System;

namespace Garvanex.Shell.Views.Common
{
    public class AutoIncrementalStep
    {
        private readonly TimeSpan _incrementTime;
        private readonly TimeSpan _maxTimeOut;

        public AutoIncrementalStep(TimeSpan incrementTime, TimeSpan maxTimeOut)
        {
            _incrementTime = incrementTime;
            _maxTimeOut = maxTimeOut;
        }

        public TimeSpan Step { get; private set; }

        public void Increment()
        {
            Step = GetNextStep(Step);
        }

        public void Reset()
        {
            Step = TimeSpan.Zero;
        }

        /// <summary>
        /// The increment is added only while the step is below the cap, and the result is then
        /// clamped to the cap. For example, with an increment of 3s and a maximum of 10s,
        /// successive calls give 3, 6, 9, 10, 10.
        /// </summary>
        private TimeSpan GetNextStep(TimeSpan step)
        {
            if (step < _maxTimeOut)
            {
                step += _incrementTime;
            }

            if (step > _maxTimeOut)
            {
                step = _maxTimeOut;
            }

            return step;
        }
    }
}
