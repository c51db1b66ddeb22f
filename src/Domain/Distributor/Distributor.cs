/*
 * Domain distributor entry that requires a name, plus a collection type that starts out with an
 * empty list of distributors.
 */
using System;
using System.Collections.Generic;

namespace QualaFen.Portable.Domain.Distributor
{
    public class Distributor
    {

        public Distributor(int id, string name)
        {
            Id = id;
            Name = name ?? throw new ArgumentNullException(nameof(name));
        }

        public int Id { get; set; }
        

        public string Name { get; set; }
        
    }

    public class DistributorCollection
    {

        public DistributorCollection()
        {
            Distributors = new List<Distributor>();
        }

        /// <summary>
        /// Count is set on its own. Nothing here keeps it equal to the length of the Distributors
        /// list.
        /// </summary>
        public int Count { get; set; }

        public List<Distributor> Distributors { get; set; }
    }
}
