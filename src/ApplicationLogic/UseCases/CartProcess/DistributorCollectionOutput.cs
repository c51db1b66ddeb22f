/*
 * Turns a domain distributor collection into output objects that carry only each distributor's id
 * and name. The constructor builds one DistributorOutput per entry, in list order. The
 * collection's Count property is not copied.
 */
using QualaFen.Portable.Domain.Distributor;
using System.Collections.Generic;

namespace QualaFen.Portable.ApplicationLogic.UseCases.CartProcess
{
    public class DistributorCollectionOutput
    {
        public DistributorCollectionOutput(DistributorCollection distributorCollection) {

            DistributorOutputs = new List<DistributorOutput>();

            // Requires Distributors to be non-null. An empty list gives an empty output.
            distributorCollection.Distributors.ForEach(distributor => DistributorOutputs.Add(new DistributorOutput(distributor)));
        }

        public List<DistributorOutput> DistributorOutputs { get; }
    }

    public class DistributorOutput
    {
        public DistributorOutput(Domain.Distributor.Distributor distributor) {
            Id = distributor.Id;
            Name = distributor.Name;
        }

        public int Id { get; }

        public string Name { get; }
    }
}
