/*
 * Holds a user's numeric id, username and display name, all fixed by the constructor and read-only
 * outside the class.
 */
namespace MasterDataManager.SharedMasterData.Model
{
    public class User
    {
        public User(int id, string username, string name)
        {
            Id = id;
            Username = username;
            Name = name;
        }

        public int Id { get; private set; }
        public string Username { get; private set; }
        public string Name { get; private set; }
    }
}
