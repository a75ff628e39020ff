/*
 * Unity component that owns one instance of each API service and lends itself to all of them as
 * the coroutine scheduler. Awake builds the services, so every property returns null until Unity
 * has awoken this component. After that, each property returns the same instance on every read.
 * Requests from every service therefore run as coroutines of this component and depend on its
 * lifetime.
 */
using UnityEngine;

namespace api
{
    public class Api : MonoBehaviour
    {
        private AccountService _account;
        public AccountService Account {
            get
            {
                return _account;
            }
        }

        private ActionsService _actions;
        public ActionsService Actions
        {
            get
            {
                return _actions;
            }
        }

        private AuthService _auth;
        public AuthService Auth
        {
            get
            {
                return _auth;
            }
        }

        private NotificationsService _notifications;
        public NotificationsService Notifications
        {
            get
            {
                return _notifications;
            }
        }

        private StoreService _store;
        public StoreService Store
        {
            get
            {
                return _store;
            }
        }

        private UsersService _users;
        public UsersService Users
        {
            get
            {
                return _users;
            }
        }

        private PingService _ping;
        public PingService Ping
        {
            get
            {
                return _ping;
            }
        }

        /// <summary>
        /// Every service is given this component; the notifications and store constructors accept
        /// it but keep nothing.
        /// </summary>
        private void Awake()
        {
            _account = new AccountService(this);
            _actions = new ActionsService(this);
            _auth = new AuthService(this);
            _notifications = new NotificationsService(this);
            _store = new StoreService(this);
            _users = new UsersService(this);
            _ping = new PingService(this);
        }
    }
}
