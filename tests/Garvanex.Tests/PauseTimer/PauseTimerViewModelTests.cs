using System;
using Garvanex.Shell.Views.Wizards.EventActionRules;
using Xunit;

namespace Garvanex.Tests.PauseTimer
{
    public class PauseTimerViewModelTests
    {
        [Theory]
        [InlineData(EventActionRulePauseMode.None, 0, 0, true)]
        [InlineData(EventActionRulePauseMode.Delay, 0, 5, false)]
        [InlineData(EventActionRulePauseMode.Delay, 5, 0, true)]
        [InlineData(EventActionRulePauseMode.Interval, 5, 0, false)]
        [InlineData(EventActionRulePauseMode.Interval, 0, 5, true)]
        public void Ok_IsRefusedOnlyWhileTheTimeTheModeUsesIsZero(EventActionRulePauseMode mode, int delay, int interval, bool canClose)
        {
            var viewModel = new PauseTimerViewModel
            {
                PauseMode = mode,
                Delay = TimeSpan.FromSeconds(delay),
                ExecutionInterval = TimeSpan.FromSeconds(interval)
            };

            Assert.Equal(canClose, viewModel.OkCommand.CanExecute(null));
        }
    }
}
