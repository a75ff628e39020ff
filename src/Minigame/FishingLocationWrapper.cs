/*
 * Answers questions about a catalog fishing location. It turns the location's feature list into
 * flags by matching each feature id against fixed id strings. It also passes through the species
 * and loot probability tables. It wraps each feature in a small read-only description object that
 * exposes the title, description and image from the feature's XML model.
 */
using System;
using System.Collections.Generic;
using SocialFishing.Catalog;

namespace Minigame
{
    public class FishingLocationFeatureDescription
    {
        public FishingLocationFeatureDescription(FishingLocationFeature feature)
        {
            m_feature = feature;
        }

        public string Name
        {
            get { return m_feature.XmlModel.Title; }
        }

        public string Description
        {
            get { return m_feature.XmlModel.Description; }
        }

        public SocialFishing.Catalog.XMLModel.Asset Image
        {
            get { return m_feature.XmlModel.Image; }
        }

        private FishingLocationFeature m_feature;
    }

    public class FishingLocationWrapper
    {
        private const string StrongFishID = "locationFeature.strongFish";
        private const string WellFedFishID = "locationFeature.wellFedFish";
        private const string HotID = "locationFeature.hot";
        private const string ColdID = "locationFeature.cold";
        private const string MosquitosID = "locationFeature.mosquitoes";
        private const string AdsID = "locationFeature.ads";

        public FishingLocationWrapper( FishingLocation location )
        {
            m_location = location;
        }

        /// <summary>
        /// Scans the features in order and uses exact, case-sensitive string equality on the id. It
        /// returns false when the location has no features.
        /// </summary>
        bool LocationHasFeatureWithID( string id )
        {
            FishingLocationFeature[] locationFeatues = m_location.LocationFeatures;

            foreach( FishingLocationFeature feature in locationFeatues )
            {
                if( feature.XmlModel.id.Equals( id ) )
                    return true;
            }

            return false;
        }

        public FishingLocation Location
        {
            get{ return m_location; }
        }

        public bool IsStrongFish
        {
            get { return LocationHasFeatureWithID( StrongFishID ); }
        }

        public bool IsWellFedFish
        {
            get { return LocationHasFeatureWithID( WellFedFishID ); }
        }

        public bool IsHot
        {
            get { return LocationHasFeatureWithID( HotID ); }
        }

        /// <summary>
        /// Static, so the hot feature id can be read without a wrapper instance. The other
        /// identifier getters need an instance.
        /// </summary>
        public static string HotIdentifier
        {
            get { return HotID; }
        }

        public bool IsCold
        {
            get { return LocationHasFeatureWithID( ColdID ); }
        }

        public string ColdIdentifier
        {
            get { return ColdID; }
        }

        public string AdIdentifier
        {
            get { return AdsID; }
        }

        public bool IsMosquitos
        {
            get { return LocationHasFeatureWithID( MosquitosID ); }
        }

        public string MosquitosIdentifier
        {
            get { return MosquitosID; }
        }

        public Dictionary<FishSpecies, float> SpecieProbabilityWeights
        {
            get { return m_location.FishSpeciesProbabilities.Multipliers; }
        }

        public Dictionary<LootsCollection, float> LootCollectionProbabilityWeights
        {
            get { return m_location.LootCollectionProbabilities.Multipliers; }
        }

        /// <summary>
        /// Builds a new array on every read, with one description per feature in the same order as
        /// the location's feature list.
        /// </summary>
        public FishingLocationFeatureDescription[] FeatureDescriptions
        {
            get
            {
                FishingLocationFeature[] features = m_location.LocationFeatures;

                FishingLocationFeatureDescription[] featureDescriptions = new FishingLocationFeatureDescription[features.Length];

                for( int k = 0; k < features.Length; k++ )
                {
                    featureDescriptions[k] = new FishingLocationFeatureDescription( features[k] );
                }

                return featureDescriptions;
            }
        }

        private FishingLocation m_location;
    }
}
