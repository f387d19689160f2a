namespace NorveRo
{
    using System;

    #region Bool Extensions

    public static class BoolExtensions
    {
        public static String MakeString(this bool aBool)
        {
            if (aBool)
                return "1";
            return "0";
        }

        public static int MakeInt(this bool aBool)
        {
            if (aBool)
                return 1;
            return 0;
        }

        public static bool MakeBool(this bool aBool)
        {
            return aBool;
        }

        public static float MakeFloat(this bool aBool)
        {
            if (aBool)
                return 1.0f;
            return 0.0f;
        }

        public static double MakeDouble(this bool aBool)
        {
            if (aBool)
                return 1.0d;
            return 0.0d;
        }
    }
    #endregion  // Bool Extensions

}
