/*
 * Orders fish species in ascending order by the product of their weight distribution's shape and
 * scale. For example, shape 2 and scale 1.5 give 3.0, which sorts before shape 1 and scale 4,
 * which give 4.0.
 */
using System;
using System.Collections.Generic;
using SocialFishing.Catalog;

namespace Minigame
{
    public class SpecieWeightMeanComparator : IComparer<FishSpecies>
    {
        #region IComparer[FishSpecies] Members

        int IComparer<FishSpecies>.Compare(FishSpecies x, FishSpecies y)
        {
            return ( x.XmlModel.WeightDistribution.Shape * x.XmlModel.WeightDistribution.Scale ).CompareTo( y.XmlModel.WeightDistribution.Shape * y.XmlModel.WeightDistribution.Scale );
        }

        #endregion
    }
}
