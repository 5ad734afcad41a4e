/*
 * Runs a session's publish loop and its creation of monitored items. StartPublishing works out how
 * many publish requests to send. BeginPublish sends each one with the acknowledgements gathered
 * from the subscriptions and records it in m_publishRequests. OnPublishComplete removes the
 * request and queues the response, and OnProcessPublishQueue hands that response to its
 * subscription and may send a follow-up. m_publishRequests, m_setPointPublishCount,
 * m_maxPublishCount and m_maxPublishDecrement are shared under m_lock; errors such as
 * BadTooManyPublishRequests raise a decrement that the next StartPublishing subtracts from the
 * cap. Monitored items are turned into create requests, sent in batches capped by
 * MaxOperationsPerRequest, and EndCreateMonitoredItems writes the server's results back onto each
 * item by index.
 */
using System;
using System.Net.Security;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;

using NormeTra.UaBase;

namespace NormeTra.UaClient
{
    public partial class Session : IDisposable, IMapperContext, IServiceClient
    {
        #region Publish Event Handlers
        /// <summary>
        /// Handles the response from the SetPublishingMode call.
        /// </summary>
        /// <param name="result">The result of the operation.</param>
        private void OnSetPublishingModeComplete(IAsyncResult result)
        {
            if (TraceBase<TraceClientModuleInfo>.IncludeProgramFlow)
            {
                TraceBase<TraceClientModuleInfo>.ProgramFlow("=> Session.OnSetPublishingModeComplete(SessionId={0})", m_sessionId);
            }

            // The state object is the SetPublishingModeAsyncResult supplied when the request was
            // begun; it carries the session that sent it and receives the results.
            var asyncResult = (SetPublishingModeAsyncResult)result.AsyncState;
            try
            {
                // EndSetPublishingMode is called on the session captured at begin time, so the
                // pending response is drained even if m_session has since been replaced.
                var responseHeader = asyncResult.Session.EndSetPublishingMode(
                    result,
                    out StatusCodeCollection results,
                    out DiagnosticInfoCollection diagnosticInfos);

                // If m_session changed while the call was pending, the results belong to an
                // earlier session, so the waiter gets BadOperationAbandoned instead.
                if (!ReferenceEquals(asyncResult.Session, m_session))
                {
                    asyncResult.Fault(StatusCodes.BadOperationAbandoned);
                    return;
                }

                // Only bad codes are rebuilt; each gets its operation index ii together with
                // diagnosticInfos and the response's string table, and good codes pass through
                // unchanged.
                for (var ii = 0; ii < results.Count; ii++)
                {
                    if (StatusCode.IsBad(results[ii]))
                    {
                        results[ii] = new StatusCode(results[ii], ii, diagnosticInfos, responseHeader.StringTable);
                    }
                }

                asyncResult.Results = results;
                asyncResult.OperationCompleted();
            }
            catch (Exception e)
            {
                // Any exception, including one thrown by EndSetPublishingMode, faults the async
                // result, so whoever waits on it gets the error rather than results.
                asyncResult.Fault(e);
            }
            finally
            {
                if (TraceBase<TraceClientModuleInfo>.IncludeProgramFlow)
                {
                    TraceBase<TraceClientModuleInfo>.ProgramFlow("<= Session.OnSetPublishingModeComplete");
                }
            }
        }
        /// <summary>
        /// Sends publish requests if not already active.
        /// </summary>
        internal void StartPublishing()
        {
            if (TraceBase<TraceClientModuleInfo>.IncludeProgramFlow)
            {
                TraceBase<TraceClientModuleInfo>.ProgramFlow("=> Session.StartPublishing");
            }

            try
            {
                // The target comes from DefaultPublishCount before the lock is taken; it is then
                // clamped against the cap inside the lock.
                int newPublishCount = DefaultPublishCount();

                int setPointPublishCount;

                lock (m_lock)
                {
                    // A pending decrement, raised by BadTooManyPublishRequests responses, lowers
                    // the cap once and is reset. If the cap equals 100 it is first replaced by the
                    // set point. For example, set point 8, cap 100 and decrement 2 give cap 6 and
                    // set point 6.
                    if (m_maxPublishDecrement > 0)
                    {
                        if (m_maxPublishCount == 100)
                        {
                            m_maxPublishCount = m_setPointPublishCount;
                        }

                        m_maxPublishCount -= m_maxPublishDecrement;
                        m_maxPublishDecrement = 0;
                        m_setPointPublishCount = m_maxPublishCount;
                    }

                    // When the target exceeds the cap, the cap grows by exactly one and the target
                    // is clamped to it, so the cap climbs back slowly. For example, target 12 and
                    // cap 6 give cap 7, and up to 7 requests are used.
                    if (newPublishCount > m_maxPublishCount)
                    {
                        m_maxPublishCount++;
                        newPublishCount = m_maxPublishCount;
                    }

                    // With no outstanding requests the set point restarts at zero, so the loop
                    // below sends the whole target.
                    if (PublishRequestCount == 0)
                    {
                        m_setPointPublishCount = 0;
                    }

                    // The start of the send loop is captured inside the lock, and the set point is
                    // raised to the target before the lock is released. A concurrent call then
                    // sees the raised set point and does not send the same requests again.
                    setPointPublishCount = m_setPointPublishCount;

                    if (newPublishCount > m_setPointPublishCount)
                    {
                        m_setPointPublishCount = newPublishCount;
                    }
                }

                if (TraceBase<TraceClientModuleInfo>.IncludeInfo)
                {
                    TraceBase<TraceClientModuleInfo>.Info($"Send {(newPublishCount - setPointPublishCount)} PublishRequests on StartPublishing (setPoint = {setPointPublishCount}). ");
                }

                // For example, set point 3 and target 7 send four requests (ii = 3 to 6); when the
                // target is at or below the set point, nothing is sent. BeginPublish runs outside
                // the lock and takes m_lock itself.
                for (var ii = setPointPublishCount; ii < newPublishCount; ii++)
                {
                    BeginPublish();
                }
            }
            finally
            {
                if (TraceBase<TraceClientModuleInfo>.IncludeProgramFlow)
                {
                    TraceBase<TraceClientModuleInfo>.ProgramFlow("<= Session.StartPublishing");
                }
            }
        }
        /// <summary>
        /// Gives one publish request per subscription plus PublishPipelineDepth when that is
        /// positive; otherwise it doubles the subscription count but adds at most ten. For example,
        /// 3 subscriptions give min(6, 13) = 6, 20 give min(40, 30) = 30, and 3 with depth 5 give
        /// 8. No subscriptions with no depth give 0.
        /// </summary>
        internal int DefaultPublishCount()
        {
            int defaultPublishCount = m_subscriptions.Count;

            if (PublishPipelineDepth > 0)
            {
                defaultPublishCount += (int)PublishPipelineDepth;
            }
            else
            {
                defaultPublishCount = Math.Min(defaultPublishCount * 2, defaultPublishCount + 10);
            }

            return defaultPublishCount;
        }
        /// <summary>
        /// Sends a single publish request.
        /// </summary>
        internal IAsyncResult BeginPublish()
        {
            if (TraceBase<TraceClientModuleInfo>.IncludeInterfaceCall)
            {
                TraceBase<TraceClientModuleInfo>.InterfaceCall("=> Session.BeginPublish(SessionId={0})", m_sessionId);
            }

            try
            {
                // Throws when the session is not connected; the exception reaches the caller after
                // the finally block has traced the exit.
                CheckSessionState(State.Connected);
                var requestHeader = GetRequestHeader(DefaultRequestSettings);
                // PublishTimeout is used when positive, otherwise SecureChannelTimeout; the same
                // value also becomes the async result's own timeout.
                requestHeader.TimeoutHint = (uint)(PublishTimeout <= 0 ? SecureChannelTimeout : PublishTimeout);
                // No callback or user state is passed, because completion is handled by
                // OnPublishComplete. The acknowledgements collected now travel with this request.
                var asyncResult = new PublishAsyncResult(null, null, (int)requestHeader.TimeoutHint)
                {
                    Session = m_session,
                    RequestId = requestHeader.RequestHandle,
                    RequestSettings = DefaultRequestSettings,
                    Acknowledgements = GetAcknowledgements()
                };

                // m_session can be null once the session is closed; this check runs after the
                // request header and the acknowledgements have been built.
                if (asyncResult.Session == null)
                {
                    throw new StatusException(StatusCodes.BadSessionClosed);
                }

                lock (m_lock)
                {
                    // The request is registered under its RequestHandle before it is sent.
                    // OnPublishComplete can then remove it, and SendPublishRequestRequired counts
                    // it even if the response arrives at once. A repeated handle overwrites the
                    // earlier entry.
                    m_publishRequests[asyncResult.RequestId] = asyncResult;
                }

                // The async result is passed as the state object, which OnPublishComplete reads
                // back through AsyncState.
                asyncResult.Session.BeginPublish(requestHeader, asyncResult.Acknowledgements, OnPublishComplete, asyncResult);
                return asyncResult;
            }
            finally
            {
                if (TraceBase<TraceClientModuleInfo>.IncludeInterfaceCall)
                {
                    TraceBase<TraceClientModuleInfo>.InterfaceCall("<= Session.BeginPublish");
                }
            }
        }

        /// <summary>
        /// Each subscription adds its pending acknowledgements to one shared collection. The lock
        /// keeps the subscription set from changing during enumeration, and with no subscriptions
        /// an empty collection is returned.
        /// </summary>
        private SubscriptionAcknowledgementCollection GetAcknowledgements()
        {
            var subscriptions = new SubscriptionAcknowledgementCollection();

            lock (m_lock)
            {
                foreach (var subscription in m_subscriptions.Values)
                {
                    subscription.GetAcknowledgements(subscriptions);
                }
            }
            return subscriptions;
        }
        /// <summary>
        /// Handles the response from the publish call.
        /// </summary>
        /// <param name="result">The result of the operation.</param>
        private void OnPublishComplete(IAsyncResult result)
        {
            if (TraceBase<TraceClientModuleInfo>.IncludeProgramFlow)
            {
                TraceBase<TraceClientModuleInfo>.ProgramFlow("=> Session.OnPublishComplete(SessionId={0})", m_sessionId);
            }

            var asyncResult = (PublishAsyncResult)result.AsyncState;

            // sendPublish starts true, so stale sessions, unknown subscriptions and unexpected
            // exceptions still let the finally block consider a replacement request. It is cleared
            // only when the response was handed to the queue or the session or channel is gone.
            var sendPublish = true;
            try
            {
                lock (m_lock)
                {
                    // The request is removed first, so the count in SendPublishRequestRequired no
                    // longer includes this finished request.
                    m_publishRequests.Remove(asyncResult.RequestId);
                }

                // A response for a replaced session is abandoned; the finally block still runs
                // with sendPublish true and may issue a new request on the current session.
                if (!ReferenceEquals(asyncResult.Session, m_session))
                {
                    asyncResult.Fault(StatusCodes.BadOperationAbandoned);
                    return;
                }

                if (asyncResult.Session.Disposed)
                {
                    asyncResult.Fault(StatusCodes.BadOperationAbandoned);
                    return;
                }

                var responseHeader = asyncResult.Session.EndPublish(
                    result,
                    out uint subscriptionId,
                    out UInt32Collection availableSequenceNumbers,
                    out bool moreNotifications,
                    out NotificationMessage notificationMessage,
                    out StatusCodeCollection statusCodes,
                    out DiagnosticInfoCollection diagnosticInfos);

                Subscription subscription;

                lock (m_lock)
                {
                    for (var ii = 0; ii < statusCodes.Count; ii++)
                    {
                        if (StatusCode.IsBad(statusCodes[ii]))
                        {
                            statusCodes[ii] = new StatusCode(statusCodes[ii], ii, diagnosticInfos, responseHeader.StringTable);
                        }
                    }

                    // An unknown subscription id drops this notification and returns with
                    // sendPublish still true, leaving the finally block to decide on a
                    // replacement.
                    if (!m_subscriptions.TryGetValue(subscriptionId, out subscription))
                    {
                        TraceBase<TraceClientModuleInfo>.Info($"SendPublish=True due to missing Subscription ('{subscriptionId}', SessionId={SessionId}) - Server out of sync with Client (may be temporary).");
                        return;
                    }
                }

                // The queued item carries sendPublish (true at this point), so the queue handler
                // sends the follow-up request after delivering the notification.
                var publishResponse = new QueuePublishReponse
                {
                    Subscription = subscription,
                    AvailableSequenceNumbers = availableSequenceNumbers,
                    MoreNotifications = moreNotifications,
                    NotificationMessage = notificationMessage,
                    SendPublish = sendPublish
                };

                // OnProcessPublishQueue is the handler the queue invokes for this item; a bad
                // enqueue status is only traced.
                var status = m_publishQueue.TryEnqueue(publishResponse, OnProcessPublishQueue);

                if (!status.IsGood() && TraceBase<TraceClientModuleInfo>.IncludeError)
                {
                    TraceBase<TraceClientModuleInfo>.Error(status.Code, "Unexpected error on enqueue PublishResponse");
                }

                // Once the response is handed off, the follow-up request is left to
                // OnProcessPublishQueue, so the finally block must not send one too.
                sendPublish = false;
            }
            catch (ObjectDisposedException)
            {
                sendPublish = false;
                TraceBase<TraceClientModuleInfo>.Info($"SendPublish=False due to ObjectDisposedException (SessionId={SessionId})");
            }
            catch (AggregateException ae)
            {
                // Flatten unwraps nested aggregates. A single StatusException or
                // ObjectDisposedException is then handled like the direct catches below; any other
                // shape is only traced and keeps sendPublish true.
                ae = ae.Flatten();
                if (ae.InnerExceptions?.Count == 1)
                {
                    if (ae.InnerExceptions[0] is StatusException se)
                    {
                        if (TraceBase<TraceClientModuleInfo>.IncludeProgramFlow)
                        {
                            TraceBase<TraceClientModuleInfo>.ProgramFlow("AggregateException containing StatusException caught on OnPublishComplete");
                        }
                        sendPublish = OnPublishComplete_StatusException(sendPublish, se);
                    }
                    else if (ae.InnerExceptions[0] is ObjectDisposedException)
                    {
                        sendPublish = false;
                        TraceBase<TraceClientModuleInfo>.Info($"SendPublish=False due to ObjectDisposedException (SessionId={SessionId})");
                    }
                    else if (TraceBase<TraceClientModuleInfo>.IncludeError)
                    {
                        TraceBase<TraceClientModuleInfo>.Error(ae, "Unexpected error for EndPublish.");
                    }
                }
                else if (TraceBase<TraceClientModuleInfo>.IncludeError)
                {
                    TraceBase<TraceClientModuleInfo>.Error(ae, "Unexpected error for EndPublish.");
                }
            }
            catch (StatusException se)
            {
                // A direct StatusException goes through the same decision as one wrapped in an
                // AggregateException.
                sendPublish = OnPublishComplete_StatusException(sendPublish, se);
            }
            catch (NullReferenceException) // NullReferenceException is thrown, when UaTcpTransportChannel is disposed :/
            {
                sendPublish = false;
                if (TraceBase<TraceClientModuleInfo>.IncludeInfo)
                {
                    TraceBase<TraceClientModuleInfo>.Info($"SendPublish=False since TransportChannel is disposed (SessionId={SessionId}).");
                }
                asyncResult.Fault(StatusCodes.BadOperationAbandoned);
            }
            catch (Exception e)
            {
                // Unexpected exceptions are traced and leave sendPublish true, so the loop keeps
                // running.
                TraceBase<TraceClientModuleInfo>.Error(e, "Unexpected error for EndPublish.");
            }
            finally
            {
                // This is a second gate: even when a replacement is wanted,
                // SendPublishRequestRequired vetoes it when enough requests are already
                // outstanding.
                if (sendPublish)
                {
                    sendPublish = SendPublishRequestRequired();
                }

                if (sendPublish)
                {
                    try
                    {
                        // A failure to send is caught and traced, so this callback never throws
                        // back into the code that completed the publish call.
                        BeginPublish();
                    }
                    catch (Exception e)
                    {
                        TraceBase<TraceClientModuleInfo>.Error(e, "Unexpected error sending BeginPublish.");
                    }
                }

                if (TraceBase<TraceClientModuleInfo>.IncludeInterfaceCall)
                {
                    TraceBase<TraceClientModuleInfo>.InterfaceCall("<= Session.OnPublishComplete");
                }
            }
        }

        /// <summary>
        /// Maps the status code of a failed publish to whether a replacement request should be
        /// sent; unknown codes return the incoming value unchanged.
        /// </summary>
        private bool OnPublishComplete_StatusException(bool sendPublish, StatusException e)
        {
            switch (e.StatusCode.CodeBits)
            {
                // Timeouts and invalid or closed channels and sessions stop the loop for this
                // request, since a new request would face the same condition.
                case StatusCodes.BadTimeout:
                case StatusCodes.BadSecureChannelIdInvalid:
                case StatusCodes.BadSessionIdInvalid:
                case StatusCodes.BadSessionClosed:
                case StatusCodes.BadSecureChannelClosed:
                    // no need to recover in most failure cases.
                    sendPublish = false;
                    TraceBase<TraceClientModuleInfo>.Info($"SendPublish=False due to known error ('{e.StatusCode}', SessionId={SessionId})");
                    break;
                // Sending continues only when the set point equals the decrement plus one.
                // Otherwise the decrement grows and the next StartPublishing subtracts it from the
                // cap. For example, with set point 5 the first four such responses raise the
                // decrement to 4, and at the fifth 5 equals 4 + 1, so one more request is sent.
                case StatusCodes.BadTooManyPublishRequests:
                    lock (m_lock)
                    {
                        sendPublish = m_setPointPublishCount == m_maxPublishDecrement + 1;
                    }

                    if (!sendPublish)
                    {
                        TraceBase<TraceClientModuleInfo>.Info($"SendPublish=False due to known error ('{e.StatusCode}', SessionId={SessionId})");
                        lock (m_lock)
                        {
                            m_maxPublishDecrement++;
                        }
                    }
                    else if (TraceBase<TraceClientModuleInfo>.IncludeWarning)
                    {
                        TraceBase<TraceClientModuleInfo>.Warning("BadTooManyPublishRequests received for all PublishRequests. Sending an additional PublishRequest.");
                    }
                    break;
                // The subscriptions are copied under the lock, and Recreate is called outside it
                // on that snapshot. Only subscriptions whose connection status is Error are
                // recreated, and sending continues only if at least one was.
                case StatusCodes.BadNoSubscription:
                    var subscriptions = new List<Subscription>();
                    lock (m_lock)
                    {
                        if (m_subscriptions.Count > 0)
                        {
                            subscriptions = new List<Subscription>(m_subscriptions.Values);
                        }
                    }

                    var recreatedSubscription = false;
                    foreach (var subscription in subscriptions)
                    {
                        if (subscription.ConnectionStatus == SubscriptionConnectionStatus.Error)
                        {
                            subscription.Recreate(null);
                            recreatedSubscription = true;
                        }
                    }

                    if (!recreatedSubscription)
                    {
                        sendPublish = false;
                        TraceBase<TraceClientModuleInfo>.Info($"SendPublish=False due to known error ('{e.StatusCode}', SessionId={SessionId})");
                        break;
                    }
                    TraceBase<TraceClientModuleInfo>.Info("Recreated subscriptions that timed out.");
                    break;
                // Any other code keeps the incoming value, which is true when called from
                // OnPublishComplete, so publishing carries on.
                default:
                    TraceBase<TraceClientModuleInfo>.Info($"SendPublish=True due to unknown error ('{e.StatusCode}', SessionId={SessionId})");
                    break;
            }

            return sendPublish;
        }

        /// <summary>
        /// Called by the publish queue for each queued response. Delivery and the follow-up request
        /// sit in separate try blocks, so a failure in PublishReceived does not stop the next
        /// request from being sent.
        /// </summary>
        private void OnProcessPublishQueue(QueuePublishReponse item)
        {
            try
            {
                item.Subscription.PublishReceived(item.AvailableSequenceNumbers, item.MoreNotifications, item.NotificationMessage);
            }
            catch (Exception e)
            {
                TraceBase<TraceClientModuleInfo>.Warning(e, "Error calling PublishReceived on Subscription {0}.", item.Subscription.SubscriptionId);
            }

            try
            {
                // Only items queued with SendPublish set may send a follow-up, and
                // SendPublishRequestRequired can still veto it.
                if (item.SendPublish)
                {
                    if (SendPublishRequestRequired())
                    {
                        BeginPublish();
                    }
                }
            }
            catch (Exception ex)
            {
                TraceBase<TraceClientModuleInfo>.Warning(ex, "Error calling BeginPublish on Subscription {0}.", item.Subscription.SubscriptionId);
            }
        }

        /// <summary>
        /// Compares the outstanding requests with DefaultPublishCount. At or above that limit it
        /// lowers the set point by one, so StartPublishing's count matches one fewer live request,
        /// and returns false. For example, 2 subscriptions with no pipeline depth give a limit of
        /// 4, so a fifth request is refused.
        /// </summary>
        private bool SendPublishRequestRequired()
        {
            lock (m_lock)
            {
                var maxPublishCount = DefaultPublishCount();

                if (m_publishRequests.Count >= maxPublishCount)
                {
                    m_setPointPublishCount--;
                    TraceBase<TraceClientModuleInfo>.Info($"SendPublish=False because there are too many requests outstanding. SessionId={SessionId}, MaxPublishCount={maxPublishCount}, RequestCount={m_publishRequests.Count}");
                    return false;
                }
            }

            return true;
        }
        /// <summary>
        /// Handles the response for the delete subscription calls created by RecreateSubscriptions.
        /// </summary>
        /// <param name="result">The result of the operation.</param>
        private void OnDeleteExtraSubscription(IAsyncResult result)
        {
            if (TraceBase<TraceClientModuleInfo>.IncludeProgramFlow)
            {
                TraceBase<TraceClientModuleInfo>.ProgramFlow("=> Session.OnDeleteExtraSubscription");
            }

            try
            {
                EndDeleteSubscription(result);
            }
            catch (Exception e)
            {
                TraceBase<TraceClientModuleInfo>.Error(e, "Unexpected error deleting extra subscription.");
            }
            finally
            {
                if (TraceBase<TraceClientModuleInfo>.IncludeProgramFlow)
                {
                    TraceBase<TraceClientModuleInfo>.ProgramFlow("<= Session.OnDeleteExtraSubscription");
                }
            }
        }
        #endregion

        #region MonitoredItem Management
        /// <summary>
        /// Builds one create request per monitored item, in input order; EndCreateMonitoredItems
        /// relies on CreateRequests[i] matching MonitoredItems[i].
        /// </summary>
        internal IAsyncResult BeginCreateMonitoredItems(
            Subscription subscription,
            IList<MonitoredItem> monitoredItems,
            TimestampsToReturn timestampsToReturn,
            RequestSettings settings,
            AsyncCallback callback,
            object userData)
        {
            if (TraceBase<TraceClientModuleInfo>.IncludeInterfaceCall)
            {
                TraceBase<TraceClientModuleInfo>.InterfaceCall("=> Session.BeginCreateMonitoredItems(Count={0}, SessionId={1})", monitoredItems.Count, m_sessionId);
            }

            try
            {
                CheckSessionState(State.Connected);
                var requestHeader = GetRequestHeader(settings);
                // The settings are revised for the CreateMonitoredItems operation type, and their
                // MaxOperationsPerRequest sets the batch size; CurrentIndex starts at zero and
                // tracks progress through CreateRequests.
                var asyncResult = new CreateMonitoredItemsAsyncResult(callback, userData, (int)requestHeader.TimeoutHint)
                {
                    Session = m_session,
                    RequestSettings = ReviseRequestSettings(settings, OperationLimits.OperationType.CreateMonitoredItems),
                    Subscription = subscription,
                    MonitoredItems = monitoredItems,
                    TimestampsToReturn = timestampsToReturn,
                    CreateRequests = [],
                    CurrentCreateRequests = [],
                    Results = []
                };

                foreach (var monitoredItem in monitoredItems)
                {
                    var createRequest = new MonitoredItemCreateRequest
                    {
                        MonitoringMode = monitoredItem.MonitoringMode,
                        ItemToMonitor = new ReadValueId { NodeId = monitoredItem.NodeId, AttributeId = monitoredItem.AttributeId },

                        RequestedParameters = new MonitoringParameters
                        {
                            ClientHandle = monitoredItem.ClientHandle,
                            DiscardOldest = monitoredItem.DiscardOldest,
                            QueueSize = monitoredItem.QueueSize,
                            SamplingInterval = monitoredItem.SamplingInterval
                        }
                    };

                    // Data items add an index range and encoding. A DataChangeFilter is attached
                    // only when a deadband is set or the trigger is not StatusValue; otherwise no
                    // filter is sent.
                    if (monitoredItem is DataMonitoredItem dataMonitoredItem)
                    {
                        createRequest.ItemToMonitor.IndexRange = dataMonitoredItem.IndexRange;
                        createRequest.ItemToMonitor.DataEncoding = dataMonitoredItem.DataEncoding;

                        if (dataMonitoredItem.DeadbandType != DeadbandType.None ||
                            dataMonitoredItem.DataChangeTrigger != DataChangeTrigger.StatusValue)
                        {
                            createRequest.RequestedParameters.Filter = new ExtensionObject(
                                new DataChangeFilter
                                {
                                    DeadbandType = (uint)dataMonitoredItem.DeadbandType,
                                    DeadbandValue = dataMonitoredItem.Deadband,
                                    Trigger = dataMonitoredItem.DataChangeTrigger
                                });
                        }
                    }

                    // Event items get a new EventFilter with the select and where clauses copied
                    // from the item's filter.
                    if (monitoredItem is EventMonitoredItem eventMonitoredItem)
                    {
                        var eventFilter = new EventFilter();
                        eventFilter.SelectClauses.AddRange(eventMonitoredItem.Filter.SelectClauses);
                        eventFilter.WhereClause.Elements.AddRange(eventMonitoredItem.Filter.WhereClauses);
                        
                        createRequest.RequestedParameters.Filter = new ExtensionObject(eventFilter);
                    }

                    asyncResult.CreateRequests.Add(createRequest);
                }

                // Only the first batch is sent here; each batch moves CurrentIndex forward through
                // CreateRequests.
                BeginCreateMonitoredItems(asyncResult);
                return asyncResult;
            }
            finally
            {
                if (TraceBase<TraceClientModuleInfo>.IncludeInterfaceCall)
                {
                    TraceBase<TraceClientModuleInfo>.InterfaceCall("<= Session.BeginCreateMonitoredItems");
                }
            }
        }
        /// <summary>
        /// Blocks until the whole operation has finished, then walks Results in step with
        /// MonitoredItems by index and returns the status codes in the same order.
        /// </summary>
        internal List<StatusCode> EndCreateMonitoredItems(IAsyncResult result)
        {
            if (TraceBase<TraceClientModuleInfo>.IncludeInterfaceCall)
            {
                TraceBase<TraceClientModuleInfo>.InterfaceCall("=> Session.EndCreateMonitoredItems(SessionId={0})", m_sessionId);
            }
            try
            {
                AsyncResultBase.WaitForComplete(result);

                var asyncResult = (CreateMonitoredItemsAsyncResult)result;
                var statusCodes = new List<StatusCode>();
                for (var index = 0; index < asyncResult.Results.Count; index++)
                {
                    var monitoredItem = asyncResult.MonitoredItems[index];

                    // On success the server's id and revised sampling interval and queue size are
                    // stored, and the requested settings are recorded as current. On failure the
                    // item keeps its earlier current values.
                    if (StatusCode.IsGood(asyncResult.Results[index].StatusCode))
                    {
                        monitoredItem.ServerHandle = asyncResult.Results[index].MonitoredItemId;
                        monitoredItem.CurrentSamplingInterval = asyncResult.Results[index].RevisedSamplingInterval;
                        monitoredItem.CurrentQueueSize = asyncResult.Results[index].RevisedQueueSize;
                        monitoredItem.CurrentDiscardOldest = monitoredItem.DiscardOldest;
                        monitoredItem.CurrentMonitoringMode = monitoredItem.MonitoringMode;
                        
                        if (monitoredItem is DataMonitoredItem dataMonitoredItem)
                        {
                            dataMonitoredItem.CurrentDeadbandType = dataMonitoredItem.DeadbandType;
                            dataMonitoredItem.CurrentDeadband = dataMonitoredItem.Deadband;
                            dataMonitoredItem.CurrentDataChangeTrigger = dataMonitoredItem.DataChangeTrigger;
                        }
                    }

                    // LastError and LastFilterError are set for every result, good or bad, so a
                    // failed item shows its cause.
                    monitoredItem.LastError = asyncResult.Results[index].StatusCode;
                    monitoredItem.LastFilterError = ExtensionObject.GetObject<MonitoringFilterResult>(asyncResult.Results[index].FilterResult);
                    statusCodes.Add(asyncResult.Results[index].StatusCode);
                }
                return statusCodes;
            }
            finally
            {
                if (TraceBase<TraceClientModuleInfo>.IncludeInterfaceCall)
                {
                    TraceBase<TraceClientModuleInfo>.InterfaceCall("<= Session.EndCreateMonitoredItems");
                }
            }
        }
        /// <summary>
        /// Fills CurrentCreateRequests with the next batch starting at CurrentIndex, at most
        /// MaxOperationsPerRequest entries, where zero means no limit. For example, 250 requests
        /// with a limit of 100 go out as items 0 to 99, 100 to 199 and 200 to 249.
        /// </summary>
        private void BeginCreateMonitoredItems(CreateMonitoredItemsAsyncResult ar)
        {
            if (TraceBase<TraceClientModuleInfo>.IncludeProgramFlow)
            {
                TraceBase<TraceClientModuleInfo>.ProgramFlow("=> Session.BeginCreateMonitoredItems(SessionId={0})", m_sessionId);
            }

            try
            {
                // The previous batch is cleared first, because the same list is reused for every
                // batch and passed to the server call.
                ar.CurrentCreateRequests.Clear();
                while (ar.CurrentIndex < ar.CreateRequests.Count)
                {
                    if ((ar.RequestSettings.MaxOperationsPerRequest != 0) && ((long)ar.RequestSettings.MaxOperationsPerRequest <= ar.CurrentCreateRequests.Count))
                    {
                        break;
                    }
                    ar.CurrentCreateRequests.Add(ar.CreateRequests[ar.CurrentIndex]);
                    ar.CurrentIndex++;
                }

                var requestHeader = GetRequestHeader(ar.RequestSettings);
                if (TraceBase<TraceClientModuleInfo>.IncludeData)
                {
                    // The traced range is worked out after the loop: CurrentIndex minus the batch
                    // size is the first index, and CurrentIndex minus one is the last.
                    TraceBase<TraceClientModuleInfo>.Data("-- Create {0} monitored items [{1} - {2}]", ar.CurrentCreateRequests.Count, ar.CurrentIndex - ar.CurrentCreateRequests.Count, ar.CurrentIndex - 1);
                }
                // The async result is passed as state, so OnCreateMonitoredItemsComplete receives
                // the batch progress and the subscription.
                ar.Session.BeginCreateMonitoredItems(requestHeader, ar.Subscription.SubscriptionId, ar.TimestampsToReturn, ar.CurrentCreateRequests, OnCreateMonitoredItemsComplete, ar);
            }
            finally
            {
                if (TraceBase<TraceClientModuleInfo>.IncludeProgramFlow)
                {
                    TraceBase<TraceClientModuleInfo>.ProgramFlow("<= Session.BeginCreateMonitoredItems");
                }
            }
        }
        #endregion
    }
}
