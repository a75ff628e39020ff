/*
 * Wraps the XML competition-result condition and copies its count, minimum place and
 * unique-friends flag into properties with private setters. The base class receives only price,
 * description and id.
 */
using SocialFishing.Catalog.XMLModel;

namespace SocialFishing.Catalog
{
    public class FriendCompetitonResultQC : BaseQCWithoutParams<XMLModel.FriendCompetitonResultQC>, ICountableQuestCondition
    {
        public int MinPlace {get; private set;}
        public int Count {get; private set;}
        public bool IsUniqueFriends {get; private set;}

        public FriendCompetitonResultQC (XMLModel.FriendCompetitonResultQC xmlModel): base(
            xmlModel,
            qc => qc.CompleteForMoneySpecified ? (int?)qc.CompleteForMoney : null,
            qc => qc.Description,
            qc => qc.id
        )
        {
            // All three values are read straight from the model, with no null check or range
            // check.
            Count = xmlModel.Count;
            MinPlace = xmlModel.MinPlace;
            IsUniqueFriends = xmlModel.IsUniqueFriends;
        }
        /// <summary>
        /// Returns Count, the same value the property exposes.
        /// </summary>
        public int GetCount ()
        {
            return Count;
        }
    }
}
