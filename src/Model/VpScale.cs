using System;

namespace SelfPrintClient.Model
{
    /// <summary>
    /// The continuous 20-VP scale for a match of Boards boards
    /// </summary>
    public class VpScale
    {
        public int Boards { get; set; }

        // The VP of the side that has this IMP margin; the loser gets 20 less the winner's VP.
        public double GetVP(double margin)
        {
            if (margin < 0)
                return Math.Round(20 - GetVP(-margin), 2);
            double blitz = 15 * Math.Sqrt(Boards), tau = (Math.Sqrt(5) - 1) / 2;
            return Math.Round(Math.Min(20, 10 + 10 * (1 - Math.Pow(tau, 3 * margin / blitz)) / (1 - Math.Pow(tau, 3))), 2);
        }

        public string ConvertVPtoString(double vp)
        {
            return vp.ToString("0.00");
        }
    }
}
