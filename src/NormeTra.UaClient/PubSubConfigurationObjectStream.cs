using System;
using NormeTra.UaBase;
using NormeTra.UaClient;

namespace NormeTra.UaClient
{
    /// <summary>
    /// A stream that can read or write a PubSub configuration.
    /// </summary>
    public class PubSubConfigurationObjectStream : FileObjectStream
    {
        #region Public Methods
        /// <summary>
        /// Initializes the stream.
        /// </summary>
        /// <param name="model">The helper that accesses the file.</param>
        public PubSubConfigurationObjectStream(PubSubConfigurationMethodHelper model)
	 : base(model)
        {
        }
        /// <summary>
        /// Initializes the stream.
        /// </summary>
        /// <param name="model">The helper that accesses the file.</param>
        /// <param name="accessMode">The access mode.</param>
        public PubSubConfigurationObjectStream(PubSubConfigurationMethodHelper model, FileAccessModes accessMode)
	 : base(model, accessMode)
        {
        }
        /// <summary>
        /// Initializes the stream.
        /// </summary>
        /// <param name="application">The application.</param>
        /// <param name="endpointUrl">The endpoint URL.</param>
        /// <param name="fileId">The configuration file id.</param>
        public PubSubConfigurationObjectStream(ApplicationInstanceBase application, string endpointUrl, NodeId fileId)
	 : this(application, endpointUrl, fileId, FileAccessModes.Read)
        {
        }
        /// <summary>
        /// Initializes the stream.
        /// </summary>
        /// <param name="application">The application.</param>
        /// <param name="endpointUrl">The endpoint URL.</param>
        /// <param name="fileId">The configuration file id.</param>
        /// <param name="accessMode">The access mode.</param>
        public PubSubConfigurationObjectStream(ApplicationInstanceBase application, string endpointUrl, NodeId fileId, FileAccessModes accessMode)
	 : this(new PubSubConfigurationMethodHelper(application) { EndpointUrl = endpointUrl, FileNodeId = fileId }, accessMode)
        {
        }
        /// <summary>
        /// Initializes the stream.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="fileId">The configuration file id.</param>
        public PubSubConfigurationObjectStream(Session session, NodeId fileId)
	 : this(session, fileId, FileAccessModes.Read)
        {
        }
        /// <summary>
        /// Initializes the stream.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="fileId">The configuration file id.</param>
        /// <param name="accessMode">The access mode.</param>
        public PubSubConfigurationObjectStream(Session session, NodeId fileId, FileAccessModes accessMode)
	 : this(new PubSubConfigurationMethodHelper(session) { FileNodeId = fileId }, accessMode)
        {
        }

        /// <summary>
        /// Fires CloseAndUpdate on opened file
        /// </summary>
        public PubSubConfigurationCloseAndUpdateResult CloseAndUpdate(bool requireCompleteUpdate, PubSubConfigurationRefDataType[] configurationReferences)
        {
            PubSubConfigurationCloseAndUpdateResult result = null;
            // File is null once the stream has been disposed, so a second call throws instead of
            // reaching the server.
            if (File == null)
            {
                throw new ObjectDisposedException(nameof(FileObjectStream));
            }

            // Every constructor ends in a PubSubConfigurationMethodHelper, so this cast holds for
            // any File set through this class.
            var file = (PubSubConfigurationMethodHelper)File;
            // A handle of zero means no file is open, so the server call is skipped and the result
            // stays null.
            if (FileHandle != 0)
            {
                result = file.CloseAndUpdate(FileHandle, requireCompleteUpdate, configurationReferences);
            }

            // Runs whether or not the server call was made, so the stream is disposed even when no
            // handle was open. An exception from the server call leaves this method before this
            // line is reached.
            Dispose(true);
            // Null when no handle was open; otherwise the server's reply.
            return result;
        }
        #endregion
    }
}
