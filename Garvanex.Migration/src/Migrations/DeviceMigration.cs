using System.Linq;
using CentralServer;
using Garvanex.Infrastructure.Validation;
using Garvanex.Infrastructure.Validation.Generic;
using Garvanex.Migration.SourceObjects;

namespace Garvanex.Migration.Migrations
{
    /// <summary>
    /// Migration of a device; a device that is added takes the target server's model that matches
    /// the model named in the source.
    /// </summary>
    public class DeviceMigration : ResourceMigration<Device>
    {
        public DeviceMigration(Device source) : base(source)
        {
        }

        /// <summary>
        /// The model the source names for the device; null keeps the source's model id.
        /// </summary>
        public SourceModelInfo SourceModelInfo { get; set; }

        protected override ICSObject GetMergeTarget()
        {
            return GetMergeTargetByTitle();
        }

        /// <summary>
        /// A device that hung under the source server goes under the server of the session.
        /// </summary>
        protected override void OnTargetCreated(ICSObject target)
        {
            var device = (Device)target;
            var model = FindModel();
            if (model != null)
            {
                device.ModelId = model.Id;
            }

            var sourceServer = Context.MigrationData.SourceServer;
            var targetServer = Context.Session?.Server;
            if (sourceServer != null && targetServer != null && device.ParentId == sourceServer.Id)
            {
                device.ParentId = targetServer.Id;
            }
        }

        public override IValidator GetValidator()
        {
            var validator = new Validator<DeviceMigration>();
            validator.AddRule(x => x.SourceModelInfo,
                x => x.MigrationAction != MigrationAction.Add || x.SourceModelInfo == null || x.FindModel() != null,
                x => string.Format(Properties.Resources.DeviceMigration_ModelNotFound, x.SourceModelInfo.Vendor, x.SourceModelInfo.Title));
            var baseValidator = base.GetValidator();
            return new CombinedValidator(baseValidator, validator);
        }

        /// <summary>
        /// The server's model of the same vendor and title (or model name), else the one with the
        /// same driver.
        /// </summary>
        private DeviceModel FindModel()
        {
            if (SourceModelInfo == null)
            {
                return null;
            }

            var models = Context.ServerData.GetEntityMap<DeviceModel>().Values;
            return models.FirstOrDefault(x => x.Vendor == SourceModelInfo.Vendor && (x.Title == SourceModelInfo.Title || x.ModelName == SourceModelInfo.Title))
                ?? models.FirstOrDefault(x => !string.IsNullOrEmpty(SourceModelInfo.Driver) && x.DriverData == SourceModelInfo.Driver);
        }

        private sealed class CombinedValidator : IValidator
        {
            private readonly IValidator[] _validators;

            public CombinedValidator(params IValidator[] validators)
            {
                _validators = validators;
            }

            public ValidationResult Validate(object instance, string propertyName = null)
            {
                return new ValidationResult(_validators.SelectMany(x => x.Validate(instance, propertyName).ValidationErrors));
            }
        }
    }
}
