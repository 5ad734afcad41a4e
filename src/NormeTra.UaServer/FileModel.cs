/*
 * Maps an in-memory model onto FileType and routes its methods (Open, Close, Read, Write,
 * GetPosition, SetPosition) to a handler. The handler is FileMethods or FileAsyncMethods when set,
 * otherwise this object when a subclass implements the interface. The dispatchers match the method
 * declaration id, read the inputs by position and pack the outputs. A missing handler is answered
 * with BadUserAccessDenied when synchronous and BadNotImplemented when asynchronous, an unknown
 * method with BadMethodInvalid. The file models derived from it fall back to these dispatchers
 * for the methods they do not declare themselves.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    /// <summary>
    /// Stores an instance of the FileType ObjectType.
    /// </summary>
    [UaTypeDefinition(NodeId = 11575, NamespaceUri = "http://opcfoundation.org/UA/")]
    public class FileModel : BaseObjectModel, IMethodDispatcher
    {
        #region Constructors
        /// <summary>
        /// Creates a model without a template by chaining to the template constructor with null.
        /// </summary>
        public FileModel() : this(null)
        {
        }

        /// <summary>
        /// The template goes to the base constructor only; this constructor copies nothing of its
        /// own.
        /// </summary>
        public FileModel(FileModel template, DummyArgument dummy = null) : base(template)
        {
        }
        #endregion

        #region Method Dispatching
        /// <summary>
        /// Synchronous handler. When set, it wins over a subclass that implements IFileMethods
        /// itself.
        /// </summary>
        public IFileMethods FileMethods { get; set; }

        /// <summary>
        /// Asynchronous handler, chosen before this object in the same way. It is separate from
        /// FileMethods, so setting one does not serve the other path.
        /// </summary>
        public IFileAsyncMethods FileAsyncMethods { get; set; }

        /// <summary>
        /// Returns DispatchMethod whatever the object and method ids are. The method is picked
        /// later from the handle's declaration id.
        /// </summary>
        public virtual CallMethodEventHandler GetMethodDispatcher(RequestContext context, NodeId objectId, NodeId methodId)
        {
            return DispatchMethod;
        }

        /// <summary>
        /// Returns DispatchMethodAsync for every id. The choice of method again waits for the
        /// declaration id.
        /// </summary>
        public virtual CallAsyncMethodEventHandler GetAsyncMethodDispatcher(RequestContext context, NodeId objectId, NodeId methodId)
        {
            return DispatchMethodAsync;
        }

        public virtual StatusCode DispatchMethod(
            RequestContext context,
            MethodHandle methodHandle,
            IList<Variant> inputArguments,
            List<StatusCode> inputArgumentResults,
            List<Variant> outputArguments)
        {
            // The handler is resolved on each call, so a FileMethods assigned later applies from
            // the next call on.
            IFileMethods methods = FileMethods ?? this as IFileMethods;

            if (methods == null)
            {
                return StatusCodes.BadUserAccessDenied;
            }

            // The declaration id is compared against the FileType method ids, one branch each, and
            // the first match wins.
            NodeId methodId = methodHandle.MethodDeclarationId;
            StatusCode error;

            if (methodId == MethodIds.FileType_Open)
            {
                // The open mode is the first input. ToByte goes through Convert: a UInt32 1
                // becomes byte 1, a null input gives 0, and a value above 255 throws
                // OverflowException.
                error = methods.Open(context, this, inputArguments[0].ToByte(), out uint fileHandle);

                // Uncertain as well as good results write the output. outputArguments must already
                // hold a slot at index 0, because the indexer does not add one.
                if (!error.IsBad())
                {
                    outputArguments[0] = new Variant(fileHandle);
                }
            }
            else if (methodId == MethodIds.FileType_Close)
            {
                error = methods.Close(context, this, inputArguments[0].ToUInt32());
            }
            else if (methodId == MethodIds.FileType_Read)
            {
                // The inputs are read by position without checking the count: first the file
                // handle, then the number of bytes to read.
                error = methods.Read(context, this, inputArguments[0].ToUInt32(), inputArguments[1].ToInt32(), out byte[] data);

                if (!error.IsBad())
                {
                    outputArguments[0] = new Variant(data);
                }
            }
            else if (methodId == MethodIds.FileType_Write)
            {
                // ToByteString gives null when the second input is not a byte array, and the
                // handler receives that null.
                error = methods.Write(context, this, inputArguments[0].ToUInt32(), inputArguments[1].ToByteString());
            }
            else if (methodId == MethodIds.FileType_GetPosition)
            {
                error = methods.GetPosition(context, this, inputArguments[0].ToUInt32(), out ulong position);

                if (!error.IsBad())
                {
                    outputArguments[0] = new Variant(position);
                }
            }
            else if (methodId == MethodIds.FileType_SetPosition)
            {
                // ToUInt64 converts the new position through Convert, so a negative number in the
                // input throws OverflowException.
                error = methods.SetPosition(context, this, inputArguments[0].ToUInt32(), inputArguments[1].ToUInt64());
            }
            else
            {
                error = StatusCodes.BadMethodInvalid;
            }

            // Only the status is returned. Outputs travel through outputArguments, and
            // inputArgumentResults is left untouched.
            return error;
        }

        public virtual async Task<CallMethodResult> DispatchMethodAsync(
            RequestContext context,
            MethodHandle methodHandle,
            IList<Variant> inputArguments)
        {
            // The handler is resolved per call, as in DispatchMethod.
            IFileAsyncMethods methods = FileAsyncMethods ?? this as IFileAsyncMethods;
            // No branch adds to this list, so the result always carries it empty.
            StatusCodeCollection inputArgumentResults = new StatusCodeCollection();
            VariantCollection outputArguments = new VariantCollection();
            NodeId methodId = methodHandle.MethodDeclarationId;
            StatusCode error;

            if (methods == null)
            {
                // A missing handler answers BadNotImplemented, and the method id is not examined
                // at all.
                error = StatusCodes.BadNotImplemented;
            }
            else if (methodId == MethodIds.FileType_Open)
            {
                // Every handler call receives the request's cancellation token.
                // ConfigureAwait(false) lets the continuation run without the captured context.
                OpenAsyncResult result = await methods.OpenAsync(context, this, inputArguments[0].ToByte(), context.CancellationToken).ConfigureAwait(false);
                error = result.StatusCode;

                // Only a good status adds the handle, so an uncertain or bad result comes back
                // with an empty output list.
                if (error.IsGood())
                {
                    outputArguments.Add(new Variant(result.FileHandle));
                }
            }
            else if (methodId == MethodIds.FileType_Close)
            {
                error = await methods.CloseAsync(context, this, inputArguments[0].ToUInt32(), context.CancellationToken).ConfigureAwait(false);
            }
            else if (methodId == MethodIds.FileType_Read)
            {
                ReadAsyncResult result = await methods.ReadAsync(context, this, inputArguments[0].ToUInt32(), inputArguments[1].ToInt32(), context.CancellationToken).ConfigureAwait(false);
                error = result.StatusCode;

                if (error.IsGood())
                {
                    // Data goes into the Variant as the handler returned it, null included.
                    outputArguments.Add(new Variant(result.Data));
                }
            }
            else if (methodId == MethodIds.FileType_Write)
            {
                error = await methods.WriteAsync(context, this, inputArguments[0].ToUInt32(), inputArguments[1].ToByteString(), context.CancellationToken).ConfigureAwait(false);
            }
            else if (methodId == MethodIds.FileType_GetPosition)
            {
                GetPositionAsyncResult result = await methods.GetPositionAsync(context, this, inputArguments[0].ToUInt32(), context.CancellationToken).ConfigureAwait(false);
                error = result.StatusCode;

                if (error.IsGood())
                {
                    outputArguments.Add(new Variant(result.Position));
                }
            }
            else if (methodId == MethodIds.FileType_SetPosition)
            {
                error = await methods.SetPositionAsync(context, this, inputArguments[0].ToUInt32(), inputArguments[1].ToUInt64(), context.CancellationToken).ConfigureAwait(false);
            }
            else
            {
                error = StatusCodes.BadMethodInvalid;
            }

            // Status, input results and outputs are packed into one CallMethodResult for the
            // caller.
            return new CallMethodResult() { StatusCode = error, InputArgumentResults = inputArgumentResults, OutputArguments = outputArguments };
        }
        #endregion

        #region AsyncResult Structs
        /// <summary>
        /// Pairs the status with the handle, because an async method cannot hand the handle back
        /// through an out parameter. FileHandle is read only when the status is good.
        /// </summary>
        public struct OpenAsyncResult
        {
            public StatusCode StatusCode;
            public uint FileHandle;
        }

        /// <summary>
        /// Status plus the bytes read. Data is used only when the status is good.
        /// </summary>
        public struct ReadAsyncResult
        {
            public StatusCode StatusCode;
            public byte[] Data;
        }

        /// <summary>
        /// Status plus the current position. Position is used only when the status is good.
        /// </summary>
        public struct GetPositionAsyncResult
        {
            public StatusCode StatusCode;
            public ulong Position;
        }
        #endregion
    }
}
