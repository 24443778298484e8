/*
 * Binds bookmark escalation rules from the Config database and exposes only a Details page; a new
 * rule starts with the current local time, converted to server time, as its BeginTime.
 */
using System;
using CentralServer;
using Garvanex.Shell.Helpers;

namespace Garvanex.Shell.Views.DetailViews.BookmarkEscalationRule
{
    public class BookmarkEscalationRuleViewModel : ResourceViewModel<CentralServer.BookmarkEscalationRule>
    {
        public BookmarkEscalationRuleViewModel() : base(DatabaseType.Config)
        {
            PageViewModelInfos.Register(new PageViewModelInfo(PageViewType.Details));
        }

        protected override CentralServer.BookmarkEscalationRule GetNewItem()
        {
            var bookmarkEscalationRule = base.GetNewItem();
            bookmarkEscalationRule.BeginTime = DateTime.Now.FromUiToServerTime();
            return bookmarkEscalationRule;
        }
    }
}
