using System.Collections.Generic;

namespace SCAN
{
    /// <summary>
    /// ユーザー一覧（バッジ ID → ユーザー）
    /// </summary>
    public class Users
    {
        private static Dictionary<string, User> users = null;

        public static Dictionary<string, User> GetInstance()
        {
            if (users == null)
            {
                users = new Dictionary<string, User>();
            }
            return users;
        }

        public class User
        {
            public string Name { get; set; }
            public string Uid { get; set; }
            public string Password { get; set; }
            public string Dept { get; set; }
            public string Role { get; set; }
        }
    }
}
