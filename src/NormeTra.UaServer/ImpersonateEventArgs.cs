/*
 * Packages the inputs of one user-impersonation request for event handlers and carries their
 * answer back. The constructor copies the channel context, presented token and matching policy
 * into readonly fields, which get-only properties expose, so handlers can read but never replace
 * them. Handlers report back through the settable Identity and IdentityValidationError, which
 * nothing here reads. EffectiveIdentity is a separate property that neither mirrors nor feeds
 * Identity.
 */
using System;
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
#region ImpersonateEventArgs Class

    /// <summary>
    /// The event arguments for OnImpersonateUser events.
    /// </summary>
    public class ImpersonateEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ImpersonateEventArgs"/> class.
        /// </summary>
        /// <param name="secureChannelContext">The secure channel context.</param>
        /// <param name="newIdentity">The new identity.</param>
        /// <param name="userTokenPolicy">The user token policy.</param>
        public ImpersonateEventArgs(SecureChannelContext secureChannelContext, UserIdentityToken newIdentity, UserTokenPolicy userTokenPolicy)
        {
            // No argument is checked, so a null passed here comes back unchanged from the matching
            // property. The order of these assignments has no effect, since the fields are
            // independent.
            m_newIdentity = newIdentity;
            m_userTokenPolicy = userTokenPolicy;
            m_secureChannelContext = secureChannelContext;
        }

        /// <summary>
        /// Gets the secure channel context.
        /// </summary>
        /// <value>The secure channel context.</value>
        public SecureChannelContext SecureChannelContext => m_secureChannelContext;

        /// <summary>
        /// Gets the new identity.
        /// </summary>
        /// <value>The new identity.</value>
        public UserIdentityToken NewIdentity => m_newIdentity;

        /// <summary>
        /// Gets the user token policy.
        /// </summary>
        /// <value>The user token policy.</value>
        public UserTokenPolicy UserTokenPolicy => m_userTokenPolicy;

        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        /// <value>The identity.</value>
        public UserIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the effective identity.
        /// </summary>
        /// <value>The effective identity.</value>
        [Obsolete("This property will be removed in future release. Use ImpersonateEventArgs.Identity instead.")]
        public UserIdentity EffectiveIdentity { get; set; }

        /// <summary>
        /// Gets or sets the identity validation error.
        /// </summary>
        /// <value>The identity validation error.</value>
        public StatusCode IdentityValidationError { get; set; }

        /// <summary>
        /// These three are readonly, so they are fixed at construction and only the constructor
        /// assigns them.
        /// </summary>
        private readonly SecureChannelContext m_secureChannelContext;
        private readonly UserIdentityToken m_newIdentity;
        private readonly UserTokenPolicy m_userTokenPolicy;
    }
#endregion
}
