// Stand-in for App42's user service (headless vendor stand-in; see README): accounts live in memory
// by user name; callbacks are called at once. Every success hands back the User concerned.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace com.shephertz.app42.paas.sdk.csharp.user
{
    public class User : App42Response
    {
        internal string userName;
        internal string password;
        internal string email;

        public string GetUserName()
        {
            return userName;
        }

        protected override void Fill(JsonObject response)
        {
            response["users"] = new JsonObject { ["user"] = new JsonObject { ["userName"] = userName, ["email"] = email } };
        }
    }

    public class UserService
    {
        /// <summary>
        /// Accounts live in this static dictionary only for the life of the process and are shared
        /// by every UserService instance, whereas App42 keeps them on its server.
        /// </summary>
        internal static readonly Dictionary<string, User> Users = new Dictionary<string, User>();

        public void CreateUser(string userName, string password, string email, App42CallBack callback)
        {
            if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(password) || string.IsNullOrEmpty(email))
            {
                callback.OnException(new App42Exception(400, 1400, "User name, password and email are required."));
                return;
            }
            if (Users.ContainsKey(userName) || FindByEmail(email) != null)
            {
                callback.OnException(new App42Exception(400, 2001, "User with the name '" + userName + "' or email '" + email + "' already exists."));
                return;
            }
            User user = new User { userName = userName, password = password, email = email };
            Users[userName] = user;
            callback.OnSuccess(user);
        }

        public void Authenticate(string userName, string password, App42CallBack callback)
        {
            User user;
            if (userName == null || !Users.TryGetValue(userName, out user) || user.password != password)
            {
                callback.OnException(new App42Exception(404, 2002, "UserName/Password did not match. Authentication Failed."));
                return;
            }
            callback.OnSuccess(user);
        }

        public void GetUserByEmailId(string email, App42CallBack callback)
        {
            Reply(FindByEmail(email), "with the email '" + email + "'", callback);
        }

        public void DeleteUser(string userName, App42CallBack callback)
        {
            User user = Find(userName);
            if (user != null)
            {
                Users.Remove(userName);
            }
            Reply(user, "by the name '" + userName + "'", callback);
        }

        // The service would mail the new password to the user; here it is only set.
        public void ResetUserPassword(string userName, App42CallBack callback)
        {
            User user = Find(userName);
            if (user != null)
            {
                user.password = Guid.NewGuid().ToString("N").Substring(0, 8);
            }
            Reply(user, "by the name '" + userName + "'", callback);
        }

        private static User Find(string userName)
        {
            User user;
            return userName != null && Users.TryGetValue(userName, out user) ? user : null;
        }

        private static User FindByEmail(string email)
        {
            foreach (User user in Users.Values)
            {
                if (user.email == email)
                {
                    return user;
                }
            }
            return null;
        }

        private static void Reply(User user, string which, App42CallBack callback)
        {
            if (user == null)
            {
                callback.OnException(new App42Exception(404, 2000, "User " + which + " does not exist."));
                return;
            }
            callback.OnSuccess(user);
        }
    }
}
