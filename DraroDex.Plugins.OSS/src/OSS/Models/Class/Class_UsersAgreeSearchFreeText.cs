/*
 * Serializable containers: UsersAgreeSearchFreeText wraps a list of UserAgree entries, each
 * holding only a user name. The list starts null.
 */
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.ViewModels;
using System;
using System.Collections.Generic;
using System.Windows;

namespace DraroDex.Plugins.OSS.Models.Class
{
    [Serializable()]
    public class UsersAgreeSearchFreeText
    {
        public List<UserAgree> UserAgreeItems { get; set; }
    }

    [Serializable()]
    public class UserAgree
    {
        public string UserName { get; set; }
    }
}
