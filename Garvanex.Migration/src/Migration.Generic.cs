namespace Garvanex.Migration
{
    using System;
    using System.Linq;
    using CentralServer;

    /// <summary>
    /// Migration of one object of class <typeparamref name="T"/>, with typed source and target.
    /// </summary>
    public abstract class Migration<T> : MigrationBase where T : class, ICSObject
    {
        protected Migration(T source) : base(source)
        {
        }

        public new T Source => (T)base.Source;

        public new T Target => (T)base.Target;

        /// <summary>
        /// The first object of the target server that <paramref name="predicate"/> accepts, or null.
        /// </summary>
        protected T FindOnServer(Func<T, bool> predicate)
        {
            return Context.ServerData.GetEntityMap<T>().Values.FirstOrDefault(predicate);
        }
    }
}
