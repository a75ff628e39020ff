/*
 * Builds a competition-result condition from its XML model, copying the required Count and
 * MinPlace as given.
 */
using System.Runtime.CompilerServices;

namespace SocialFishing.Catalog
{
    public class CompetitonResultQC : BaseQCWithoutParams<XMLModel.CompetitonResultQC>,  ICountableQuestCondition
    {
        public int MinPlace {get; private set;}
        public int Count {get; private set;}
        public CompetitonResultQC(XMLModel.CompetitonResultQC xmlModel) 
            : base(xmlModel, 
            (qc) => qc.CompleteForMoneySpecified ? (int?)qc.CompleteForMoney : null,
            (qc) => qc.Description,
            (qc) => qc.id)
        {
            this.Count = xmlModel.Count;
            this.MinPlace = xmlModel.MinPlace;
        }

        /// <summary>
        /// Reports only Count, and MinPlace plays no part in the countable value.
        /// </summary>
        public int GetCount()
        {
            return Count;
        }
    }
}
