/*
 * Checks the copy constructors of server-side object models. Simple values are carried over,
 * arrays and child models come out as new instances, and optional values the template never set
 * stay null. The configuration tests also check which child models a fresh or copied model creates
 * even when the template did not set them.
 */
using NormeTra.UaBase;
using NormeTra.UaServer;
using Xunit;

namespace NormeTra.Tests
{
    public class ObjectModelTests
    {
        [Fact]
        public void ServerConfigurationCopiesItsValuesAndRebuildsItsChildModels()
        {
            // A fresh model builds its certificate groups with only the application group, and the
            // HTTPS group stays absent until it is set.
            var fresh = new ServerConfigurationModel();
            Assert.NotNull(fresh.CertificateGroups.DefaultApplicationGroup);
            Assert.Null(fresh.CertificateGroups.DefaultHttpsGroup);

            var template = new ServerConfigurationModel
            {
                ApplicationNames = new[] { new LocalizedText("Boiler") },
                ApplicationType = ApplicationType.ClientAndServer,
                ApplicationUri = "urn:boiler",
                MaxTrustListSize = 64,
                ServerCapabilities = new[] { "DA" },
                ConfigurationFile = new ApplicationConfigurationFileModel { MaxEndpoints = 3, CertificateTypes = new[] { new NodeId(12557) } },
                TransactionDiagnostics = new TransactionDiagnosticsModel()
            };
            // The HTTPS group is set on the template so the test can check that the copy carries
            // an optional child model across.
            template.CertificateGroups.DefaultHttpsGroup = new CertificateGroupModel();

            var copy = new ServerConfigurationModel(template);

            Assert.Equal("Boiler", copy.ApplicationNames[0].Text);
            // The array is copied into a new instance rather than shared, while its content still
            // matches.
            Assert.NotSame(template.ApplicationNames, copy.ApplicationNames);
            Assert.Equal(ApplicationType.ClientAndServer, copy.ApplicationType);
            Assert.Equal("urn:boiler", copy.ApplicationUri);
            Assert.Equal(64u, copy.MaxTrustListSize);
            Assert.NotSame(template.ServerCapabilities, copy.ServerCapabilities);
            // HasSecureElement was never set, so the copy leaves it null instead of filling in a
            // default.
            Assert.Null(copy.HasSecureElement);
            Assert.NotSame(template.CertificateGroups, copy.CertificateGroups);
            // Certificate groups are rebuilt for the copy, with a new container and a new default
            // application group. The HTTPS group exists because the template had one, and the user
            // token group stays null because the template lacked it.
            Assert.NotSame(template.CertificateGroups.DefaultApplicationGroup, copy.CertificateGroups.DefaultApplicationGroup);
            Assert.NotNull(copy.CertificateGroups.DefaultHttpsGroup);
            Assert.Null(copy.CertificateGroups.DefaultUserTokenGroup);
            Assert.Equal(3, copy.ConfigurationFile.MaxEndpoints);
            // The configuration file model keeps both its scalar value and its array value.
            Assert.Equal(new NodeId(12557), copy.ConfigurationFile.CertificateTypes[0]);
            Assert.NotSame(template.TransactionDiagnostics, copy.TransactionDiagnostics);
        }

        [Fact]
        public void ApplicationConfigurationAddsItsFoldersToTheServerConfiguration()
        {
            var template = new ApplicationConfigurationModel
            {
                Enabled = true,
                ProductUri = "urn:product",
                KeyCredentials = new KeyCredentialConfigurationFolderModel(),
                AuthorizationServices = new AuthorizationServicesConfigurationFolderModel()
            };

            var copy = new ApplicationConfigurationModel(template);

            Assert.True(copy.Enabled);
            // ApplicationType was not set on the template, yet the copy reports Server.
            Assert.Equal(ApplicationType.Server, copy.ApplicationType);
            Assert.Equal("urn:product", copy.ProductUri);
            Assert.Null(copy.IsNonUaApplication);
            // The key credential folder is copied as a new instance, and certificate groups exist
            // in the copy even though the template never set them.
            Assert.NotNull(copy.KeyCredentials);
            Assert.NotSame(template.KeyCredentials, copy.KeyCredentials);
            Assert.NotNull(copy.AuthorizationServices);
            Assert.NotNull(copy.CertificateGroups);
        }

        [Fact]
        public void QuantityAndKeyServiceCopyTheirChildModels()
        {
            // ServerUnits exists on a fresh model and is present again in the copy.
            Assert.NotNull(new QuantityModel().ServerUnits);

            var quantity = new QuantityModel
            {
                Dimension = new QuantityDimension { LengthExponent = 1 },
                Symbol = new LocalizedText("m"),
                Annotation = new[] { new AnnotationDataType { Annotation = "SI" } }
            };
            var quantityCopy = new QuantityModel(quantity);
            Assert.Equal(1, quantityCopy.Dimension.LengthExponent);
            // The dimension structure is copied rather than shared and keeps the same exponent.
            Assert.NotSame(quantity.Dimension, quantityCopy.Dimension);
            Assert.Equal("m", quantityCopy.Symbol.Text);
            Assert.Equal("SI", quantityCopy.Annotation[0].Annotation);
            Assert.NotNull(quantityCopy.ServerUnits);

            var keys = new PubSubKeyServiceModel { SecurityGroups = new SecurityGroupFolderModel() };
            var keysCopy = new PubSubKeyServiceModel(keys);
            Assert.NotNull(keysCopy.SecurityGroups);
            Assert.NotSame(keys.SecurityGroups, keysCopy.SecurityGroups);
            // KeyPushTargets was not set on the template, so the copy has none.
            Assert.Null(keysCopy.KeyPushTargets);
        }

        [Fact]
        public void ObjectModelsCopyTheirValues()
        {
            var redundancy = new NonTransparentRedundancyModel
            {
                RedundancySupport = RedundancySupport.Hot,
                RedundantServerArray = new[] { new RedundantServerDataType { ServerId = "a", ServerState = ServerState.Running } },
                ServerUriArray = new[] { "urn:a" }
            };
            var redundancyCopy = new NonTransparentRedundancyModel(redundancy);
            Assert.Equal(RedundancySupport.Hot, redundancyCopy.RedundancySupport);
            Assert.Equal("a", redundancyCopy.RedundantServerArray[0].ServerId);
            // The string array is a new instance in the copy, while the server entries are checked
            // by value only.
            Assert.NotSame(redundancy.ServerUriArray, redundancyCopy.ServerUriArray);

            var remote = new LldpRemoteSystemModel
            {
                ChassisId = "c1",
                ChassisIdSubtype = ChassisIdSubtype.MacAddress,
                RemoteIndex = 3,
                SystemCapabilitiesEnabled = LldpSystemCapabilitiesMap.Bridge,
                ManagementAddress = new[] { new LldpManagementAddressType { Address = "10.0.0.1" } }
            };
            var remoteCopy = new LldpRemoteSystemModel(remote);
            Assert.Equal("c1", remoteCopy.ChassisId);
            Assert.Equal(ChassisIdSubtype.MacAddress, remoteCopy.ChassisIdSubtype);
            // The remote index is compared as 3u, so the property holds a uint.
            Assert.Equal(3u, remoteCopy.RemoteIndex);
            Assert.Equal(LldpSystemCapabilitiesMap.Bridge, remoteCopy.SystemCapabilitiesEnabled);
            Assert.Null(remoteCopy.SystemCapabilitiesSupported);
            // Here the array elements are the same objects as in the template, so this copy does
            // not clone the structures inside the array.
            Assert.Same(remote.ManagementAddress[0], remoteCopy.ManagementAddress[0]);

            var log = new LogObjectModel(new LogObjectModel { MaxRecords = 100, MinimumSeverity = 200 });
            Assert.Equal(100u, log.MaxRecords);
            Assert.Equal((ushort)200, log.MinimumSeverity);
            // MaxStorageDuration was not set, so it stays null.
            Assert.Null(log.MaxStorageDuration);

            var entries = new PriorityMappingTableModel { PriorityMapppingEntries = new[] { new PriorityMappingEntryType { PriorityLabel = "high" } } };
            // Each of the remaining models carries a single value across its copy constructor.
            Assert.Equal("high", new PriorityMappingTableModel(entries).PriorityMapppingEntries[0].PriorityLabel);
            Assert.True(new ProvisionableDeviceModel(new ProvisionableDeviceModel { IsSingleton = true }).IsSingleton);
            Assert.Equal("v2", new OrderedListModel(new OrderedListModel { NodeVersion = "v2" }).NodeVersion);
            Assert.Equal(7u, new AliasNameCategoryModel(new AliasNameCategoryModel { LastChange = 7 }).LastChange);
        }

        [Fact]
        public void SerializationEntityCopiesItsOptionsAndItsData()
        {
            var template = new SerializationEntityModel
            {
                IncludeStatus = true,
                SerializationDepth = 2,
                CustomMetaDataRef = new NodeId(5, 1),
                IncludeReferenceTypes = new[] { ReferenceTypeIds.HasComponent },
                SerializedData = new ExtensionObject(new Range { High = 1 })
            };

            var copy = new SerializationEntityModel(template);

            Assert.True(copy.IncludeStatus);
            Assert.Equal((ushort)2, copy.SerializationDepth);
            // IncludeSourceTimestamp was not set and stays null in the copy.
            Assert.Null(copy.IncludeSourceTimestamp);
            Assert.Equal(new NodeId(5, 1), copy.CustomMetaDataRef);
            Assert.NotSame(template.IncludeReferenceTypes, copy.IncludeReferenceTypes);
            // The body of SerializedData is copied as a new object that keeps the same High value
            // of 1.
            Assert.NotSame(template.SerializedData.Body, copy.SerializedData.Body);
            Assert.Equal(1, ((Range)copy.SerializedData.Body).High);
        }
    }
}
