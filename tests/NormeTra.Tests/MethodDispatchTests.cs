/*
 * Checks that each object model dispatches its method ids to the handler set on it, through both
 * the synchronous and the asynchronous dispatcher. Each row of the Methods table gives a model
 * factory index, a method id, the handler method expected to run, its inputs and the outputs the
 * handler returns. The theory calls the model both ways, using a fresh RecordingHandler for each
 * call, and compares what was recorded and returned. Further tests cover a missing handler, an
 * unknown method id, a Bad status from the handler, and a file model given a handler of the basic
 * file interface.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NormeTra.UaBase;
using NormeTra.UaServer;
using Xunit;

namespace NormeTra.Tests
{
    public class MethodDispatchTests
    {
        /// <summary>
        /// One request context is shared by every call, and the dispatchers receive it both when
        /// they are looked up and when they are invoked.
        /// </summary>
        private static readonly RequestContext Context = new ServerManager().DefaultRequestContext;
        /// <summary>
        /// Fixed node ids passed as certificate group and type inputs; the tests only check that
        /// they arrive unchanged.
        /// </summary>
        private static readonly NodeId Group = new NodeId(12560);
        private static readonly NodeId Type = new NodeId(12557);
        private static readonly DateTime Start = new DateTime(2026, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        /// <summary>
        /// A new Guid is made each run and is used only as an input that must reach the handler
        /// unchanged.
        /// </summary>
        private static readonly Guid UpdateId = Guid.NewGuid();

        /// <summary>
        /// The factories are indexed by the first column of each row. Each one puts the same
        /// handler in both the synchronous and the asynchronous slot, so one RecordingHandler sees
        /// the call whichever dispatcher runs. Passing null leaves the model with no handler.
        /// </summary>
        private static readonly Func<RecordingHandler, IMethodDispatcher>[] Models =
        {
            h => new FileModel { FileMethods = h, FileAsyncMethods = h },
            h => new AddressSpaceFileModel { FileMethods = h, FileAsyncMethods = h },
            h => new ConfigurationFileModel { FileMethods = h, FileAsyncMethods = h },
            h => new AliasNameCategoryModel { AliasNameCategoryMethods = h, AliasNameCategoryAsyncMethods = h },
            h => new LogObjectModel { LogObjectMethods = h, LogObjectAsyncMethods = h },
            h => new PriorityMappingTableModel { PriorityMappingTableMethods = h, PriorityMappingTableAsyncMethods = h },
            h => new ProvisionableDeviceModel { ProvisionableDeviceMethods = h, ProvisionableDeviceAsyncMethods = h },
            h => new PubSubKeyServiceModel { PubSubKeyServiceMethods = h, PubSubKeyServiceAsyncMethods = h },
            h => new RoleSetModel { RoleSetMethods = h, RoleSetAsyncMethods = h },
            h => new SerializationEntityModel { SerializationEntityMethods = h, SerializationEntityAsyncMethods = h },
            h => new ServerConfigurationModel { ServerConfigurationMethods = h, ServerConfigurationAsyncMethods = h }
        };

        /// <summary>
        /// Packs one row in the order of the theory's parameters. Because outputs is a params
        /// array, a row with no outputs gets an empty array.
        /// </summary>
        private static object[] Row(int model, NodeId method, string name, object[] inputs, params object[] outputs) => new object[] { model, method, name, inputs, outputs };

        public static IEnumerable<object[]> Methods()
        {
            var targets = new[] { new ConfigurationUpdateTargetType { Path = "a" } };
            // For example, model index 0 with FileType_Open expects the handler's Open to receive
            // the byte 1 and to yield the single output 11u.
            yield return Row(0, MethodIds.FileType_Open, "Open", new object[] { (byte)1 }, 11u);
            yield return Row(0, MethodIds.FileType_Close, "Close", new object[] { 3u });
            yield return Row(0, MethodIds.FileType_Read, "Read", new object[] { 3u, 10 }, RecordingHandler.Bytes);
            yield return Row(0, MethodIds.FileType_Write, "Write", new object[] { 3u, RecordingHandler.Bytes });
            yield return Row(0, MethodIds.FileType_GetPosition, "GetPosition", new object[] { 3u }, 12ul);
            yield return Row(0, MethodIds.FileType_SetPosition, "SetPosition", new object[] { 3u, 5ul });
            // Rows for models 1 and 2 also list FileType methods, which checks that the derived
            // file models still dispatch the inherited file methods.
            yield return Row(1, MethodIds.AddressSpaceFileType_ExportNamespace, "ExportNamespace", new object[0]);
            yield return Row(1, MethodIds.FileType_Read, "Read", new object[] { 3u, 10 }, RecordingHandler.Bytes);
            yield return Row(2, MethodIds.ConfigurationFileType_CloseAndUpdate, "CloseAndUpdate", new object[] { 3u, 7u, targets, 1.0, 2.0 }, RecordingHandler.Codes, 8u, RecordingHandler.Uuid);
            yield return Row(2, MethodIds.ConfigurationFileType_ConfirmUpdate, "ConfirmUpdate", new object[] { UpdateId });
            yield return Row(2, MethodIds.FileType_Close, "Close", new object[] { 3u });
            // The cast keeps a single array output as one element; without it, the params
            // parameter would take the array as the whole outputs list.
            yield return Row(3, MethodIds.AliasNameCategoryType_FindAlias, "FindAlias", new object[] { "Pu*", ReferenceTypeIds.Organizes }, (object)RecordingHandler.Aliases);
            // Inputs must follow the handler's parameter order, because the recorded inputs are
            // compared as a sequence.
            yield return Row(4, MethodIds.LogObjectType_GetRecords, "GetRecords", new object[] { Start, Start.AddDays(1), 10u, (ushort)100, LogRecordMask.SourceName, RecordingHandler.Bytes }, RecordingHandler.Records, RecordingHandler.Bytes);
            yield return Row(5, MethodIds.PriorityMappingTableType_AddPriorityMappingEntry, "AddPriorityMappingEntry", new object[] { "urn:map", "high", (byte)6, 46u });
            yield return Row(5, MethodIds.PriorityMappingTableType_DeletePriorityMappingEntry, "DeletePriorityMappingEntry", new object[] { "urn:map", "high" });
            yield return Row(6, MethodIds.ProvisionableDeviceType_RequestTickets, "RequestTickets", new object[0], (object)RecordingHandler.Strings);
            yield return Row(6, MethodIds.ProvisionableDeviceType_SetRegistrarEndpoints, "SetRegistrarEndpoints", new object[] { new[] { new ApplicationDescription { ApplicationUri = "urn:r" } } });
            yield return Row(7, MethodIds.PubSubKeyServiceType_GetSecurityGroup, "GetSecurityGroup", new object[] { "g1" }, RecordingHandler.Id);
            yield return Row(7, MethodIds.PubSubKeyServiceType_GetSecurityKeys, "GetSecurityKeys", new object[] { "g1", 1u, 2u }, "policy", 5u, RecordingHandler.ByteStrings, 1.5, 2.5);
            yield return Row(8, MethodIds.RoleSetType_AddRole, "AddRole", new object[] { "Operators", "urn:roles" }, RecordingHandler.Id);
            yield return Row(8, MethodIds.RoleSetType_RemoveRole, "RemoveRole", new object[] { RecordingHandler.Id });
            yield return Row(9, MethodIds.SerializationEntityType_ConfigureSerialization, "ConfigureSerialization", new object[] { new[] { new KeyValuePair { Key = new QualifiedName("Depth"), Value = new Variant(2) } } }, RecordingHandler.Ints);
            yield return Row(10, MethodIds.ServerConfigurationType_ApplyChanges, "ApplyChanges", new object[0]);
            yield return Row(10, MethodIds.ServerConfigurationType_CancelChanges, "CancelChanges", new object[0]);
            yield return Row(10, MethodIds.ServerConfigurationType_CreateSelfSignedCertificate, "CreateSelfSignedCertificate", new object[] { Group, Type, "CN=Boiler", new[] { "boiler" }, new[] { "127.0.0.1" }, (ushort)365, (ushort)2048 }, RecordingHandler.Bytes);
            yield return Row(10, MethodIds.ServerConfigurationType_CreateSigningRequest, "CreateSigningRequest", new object[] { Group, Type, "CN=Boiler", true, RecordingHandler.Bytes }, RecordingHandler.Bytes);
            yield return Row(10, MethodIds.ServerConfigurationType_DeleteCertificate, "DeleteCertificate", new object[] { Group, Type });
            yield return Row(10, MethodIds.ServerConfigurationType_GetCertificates, "GetCertificates", new object[] { Group }, RecordingHandler.Ids, RecordingHandler.ByteStrings);
            yield return Row(10, MethodIds.ServerConfigurationType_GetRejectedList, "GetRejectedList", new object[0], (object)RecordingHandler.ByteStrings);
            yield return Row(10, MethodIds.ServerConfigurationType_ResetToServerDefaults, "ResetToServerDefaults", new object[0]);
            yield return Row(10, MethodIds.ServerConfigurationType_UpdateCertificate, "UpdateCertificate", new object[] { Group, Type, RecordingHandler.Bytes, RecordingHandler.ByteStrings, "PEM", RecordingHandler.Bytes }, true);
        }

        private static (StatusCode Status, List<Variant> Outputs) Call(IMethodDispatcher model, NodeId method, object[] inputs, int outputCount)
        {
            // The output list is pre-filled with outputCount nulls, so the dispatcher writes
            // results into existing positions and any slot it does not fill stays null.
            var outputs = Enumerable.Repeat(Variant.Null, outputCount).ToList();
            // Each input is wrapped in a Variant, the input results list starts empty, and the
            // method handle carries only the declaration id used for the lookup.
            StatusCode status = model.GetMethodDispatcher(Context, null, method)(
                Context, new MethodHandle { MethodDeclarationId = method }, inputs.Select(i => new Variant(i)).ToList(), new List<StatusCode>(), outputs);
            return (status, outputs);
        }

        private static CallMethodResult CallAsync(IMethodDispatcher model, NodeId method, object[] inputs)
        {
            // Blocks on the returned task, so the asynchronous path is checked without making the
            // test method async.
            return model.GetAsyncMethodDispatcher(Context, null, method)(
                Context, new MethodHandle { MethodDeclarationId = method }, inputs.Select(i => new Variant(i)).ToList()).GetAwaiter().GetResult();
        }

        [Theory]
        [MemberData(nameof(Methods))]
        public void EachMethodReachesItsHandlerWithItsInputsAndReturnsItsOutputs(int model, NodeId method, string name, object[] inputs, object[] outputs)
        {
            // A fresh handler for each path keeps records from the synchronous call out of the
            // asynchronous check.
            var handler = new RecordingHandler();
            var (status, syncOutputs) = Call(Models[model](handler), method, inputs, outputs.Length);

            Assert.True(status.IsGood());
            Assert.Equal(name, handler.Method);
            // The handler's recorded inputs are compared directly with the raw objects of the row.
            Assert.Equal(inputs, handler.Inputs);
            Assert.Equal(outputs, syncOutputs.Select(o => o.Value));

            handler = new RecordingHandler();
            CallMethodResult result = CallAsync(Models[model](handler), method, inputs);

            Assert.True(result.StatusCode.IsGood());
            Assert.Equal(name, handler.Method);
            Assert.Equal(inputs, handler.Inputs);
            Assert.Equal(outputs, result.OutputArguments.Select(o => o.Value));
            // The asynchronous result carries no per-input results for these calls.
            Assert.Empty(result.InputArgumentResults);
        }

        /// <summary>
        /// One row per factory, so every model goes through the refusal test.
        /// </summary>
        public static IEnumerable<object[]> ModelIndexes() => Enumerable.Range(0, Models.Length).Select(i => new object[] { i });

        [Theory]
        [MemberData(nameof(ModelIndexes))]
        public void MissingHandlerAndUnknownMethodAreRefused(int model)
        {
            // Without a handler, every model answers with these codes even for a LogObject method
            // id it may not declare, so the missing handler is checked before the method id. The
            // synchronous call gives BadUserAccessDenied and the asynchronous one gives
            // BadNotImplemented.
            IMethodDispatcher unhandled = Models[model](null);
            Assert.Equal(StatusCodes.BadUserAccessDenied, Call(unhandled, MethodIds.LogObjectType_GetRecords, new object[0], 0).Status.Code);
            Assert.Equal(StatusCodes.BadNotImplemented, CallAsync(unhandled, MethodIds.LogObjectType_GetRecords, new object[0]).StatusCode.Code);

            IMethodDispatcher handled = Models[model](new RecordingHandler());
            // An id in namespace 1 that no model declares; with a handler present, both paths give
            // BadMethodInvalid.
            var unknown = new NodeId(1, 5);
            Assert.Equal(StatusCodes.BadMethodInvalid, Call(handled, unknown, new object[0], 0).Status.Code);
            Assert.Equal(StatusCodes.BadMethodInvalid, CallAsync(handled, unknown, new object[0]).StatusCode.Code);
        }

        [Fact]
        public void OutputsFollowTheStatus()
        {
            // The handler returns this status instead of Good, so the test can see how the outputs
            // depend on it.
            var handler = new RecordingHandler { Status = StatusCodes.BadUserAccessDenied };
            var model = new LogObjectModel { LogObjectMethods = handler, LogObjectAsyncMethods = handler };
            object[] inputs = { Start, Start, 1u, (ushort)1, LogRecordMask.None, null };

            // With this Bad status, both output slots are left null.
            var (status, outputs) = Call(model, MethodIds.LogObjectType_GetRecords, inputs, 2);
            Assert.Equal(StatusCodes.BadUserAccessDenied, status.Code);
            Assert.All(outputs, o => Assert.True(o.IsNull));

            // After switching to this status, the synchronous outputs are all filled, while the
            // asynchronous call returns an empty output list.
            handler.Status = 0x40000000u;
            Assert.All(Call(model, MethodIds.LogObjectType_GetRecords, inputs, 2).Outputs, o => Assert.False(o.IsNull));
            Assert.Empty(CallAsync(model, MethodIds.LogObjectType_GetRecords, inputs).OutputArguments);
        }

        [Fact]
        public void FileModelsRefuseAHandlerOfPlainFileMethods()
        {
            var handler = new RecordingHandler();
            // AddressSpaceFileModel refuses the call with BadUserAccessDenied when its handler
            // implements only IFileMethods, while the plain FileModel passes the call to its
            // handler and returns Good.
            var model = new AddressSpaceFileModel { FileMethods = new PlainFileMethods() };

            Assert.Equal(StatusCodes.BadUserAccessDenied, Call(model, MethodIds.FileType_Close, new object[] { 1u }, 0).Status.Code);
            Assert.Equal(StatusCodes.Good, Call(new FileModel { FileMethods = handler }, MethodIds.FileType_Close, new object[] { 1u }, 0).Status.Code);
        }

        /// <summary>
        /// Implements only the basic file interface. Each method succeeds with default outputs,
        /// which never matter here because the model refuses this handler.
        /// </summary>
        private class PlainFileMethods : IFileMethods
        {
            public StatusCode Open(RequestContext c, FileModel m, byte mode, out uint fileHandle) { fileHandle = 0; return StatusCodes.Good; }
            public StatusCode Close(RequestContext c, FileModel m, uint fileHandle) => StatusCodes.Good;
            public StatusCode Read(RequestContext c, FileModel m, uint fileHandle, int length, out byte[] data) { data = null; return StatusCodes.Good; }
            public StatusCode Write(RequestContext c, FileModel m, uint fileHandle, byte[] data) => StatusCodes.Good;
            public StatusCode GetPosition(RequestContext c, FileModel m, uint fileHandle, out ulong position) { position = 0; return StatusCodes.Good; }
            public StatusCode SetPosition(RequestContext c, FileModel m, uint fileHandle, ulong position) => StatusCodes.Good;
        }
    }
}
