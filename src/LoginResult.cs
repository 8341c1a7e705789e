/*
 * Carries a login outcome: either a session on success or an error message on failure.
 */
namespace WeighbridgeModule.Model
{
    class LoginResult
    {
        string m_errorMessage;
        internal Session Session { get; private set; }

        public LoginResult(Session session)
        {
            this.Session = session;
            m_errorMessage = null;
        }

        /// <summary>
        /// Leaves Session null, so Succ reports false. Succ depends only on Session, never on
        /// ErrorMessage.
        /// </summary>
        public LoginResult(string error)
        {
            this.Session = null;
            this.m_errorMessage = error;
        }

        public bool Succ { get { return Session != null; } }

        public string ErrorMessage
        {
            get { return m_errorMessage; }
            set { m_errorMessage = value; }
        }
    }
}
