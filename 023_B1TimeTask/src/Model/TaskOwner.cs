/*
 * Pairs an owner id with a name, both fixed by the constructor.
 */
namespace B1TimeTask.Model
{
    public class TaskOwner
    {
        public TaskOwner(int id, string name)
        {
            Id = id;
            Name = name;
        }

        public int Id { get; private set; }
        public string Name { get; private set; }
    }
}
