/*
 * Holds fixed display names for device types as const strings in two static classes: CDeviceTypes
 * with the current spellings and CDeviceTypesOld with an older spelling set. Neither class keeps
 * state or needs setup.
 */
namespace ceConfigurationWizard.Model
{
    /// <summary>
    /// Being const, each value is copied into every assembly that uses it at build time, so
    /// changing a text here takes effect there only after those assemblies are rebuilt.
    /// </summary>
    public static class CDeviceTypes
    {
        public const string USPD164_01 = "УСПД164-01";
        /// <summary>
        /// The two 164-01M entries differ only in their firmware range text (before 3.8b versus
        /// 3.8b2 and above), so the firmware bound is part of the name itself.
        /// </summary>
        public const string USPD164_01M_before3_8b = "УСПД 164-01M (до 3.8b)";
        public const string USPD164_01M_above3_8b = "УСПД 164-01M (3.8b2 и выше)";
        public const string USPD_CE805 = "УСПД CE805";
        public const string USPD_CE805M = "УСПД CE805M";
        public const string USPD_164_01B_2 = "УСПД 164-01Б-2";

        public const string CE102M = "CE102M";
        public const string CE102 = "CE102";
        public const string CE201 = "CE201";
        public const string CE205 = "CE205";
        public const string CE208_DLT645 = "CE208 (DLT645)";
        public const string CE208_SMP = "CE208 (SMP)";
        public const string CE208_IEC61107 = "CE208 (IEC61107)";
        public const string CE300 = "CE300";
        public const string CE301 = "CE301";
        public const string CE302 = "CE302";
        public const string CE303 = "CE303";
        public const string CE304 = "CE304";
        public const string CE305 = "CE305";
        public const string CE306 = "CE306";
        public const string CE308_DLP = "CE308 (DLP)";
        public const string CE308_SMP = "CE308 (SMP)";
        public const string CE308_IEC61107 = "CE308 (IEC61107)";
        public const string CE805 = "УСПД СЕ805";

        public const string TSE6822_v6 = "ЦЭ6822 версия 6";
        public const string TSE6850M = "ЦЭ6850M";
        public const string TSE6850 = "ЦЭ6850";
        public const string DTSD546 = "DTSD546";
        public const string MeterImpulseOut = "Сч. ЭЭ с имп. вых.";
    }

    /// <summary>
    /// Several old values are upper case and without spaces, e.g. USPD164_01M_3_8b2 against
    /// CDeviceTypes.USPD164_01M_above3_8b. Others hold exactly the same text as a current constant
    /// (CE102 to CE305, CE102M, TSE6850), so a matching string alone cannot show which set it
    /// belongs to.
    /// </summary>
    public static class CDeviceTypesOld
    {
        public const string CE301M_R33_145 = "CE301MR33145";
        public const string CE301M_R33_148 = "CE301MR33148";
        public const string TSE6822_MT6 = "ЦЭ6822(MТ6)";
        public const string TSE6850M1H = "ЦЭ6850M1Н";
        public const string TSE6850M2H = "ЦЭ6850M2Н";
        /// <summary>
        /// Its trailing m is lower case while CDeviceTypes.TSE6850M ends in upper-case M, so an
        /// ordinal comparison treats them as different names.
        /// </summary>
        public const string TSE6850M = "ЦЭ6850m";
        
        public const string CE102 = "CE102";
        public const string CE102_M = "CE102M";
        public const string CE201 = "CE201";
        public const string CE205 = "CE205";
        public const string CE300 = "CE300";
        public const string CE301 = "CE301";
        public const string CE302 = "CE302";
        public const string CE303 = "CE303";
        public const string CE304 = "CE304";
        public const string CE305 = "CE305";
        
        
        /// <summary>
        /// These two differ only by the hyphen after the prefix, so both spellings are kept as
        /// separate values.
        /// </summary>
        public const string USPD164_02 = "УCПД164-02";
        public const string USPD_164_02 = "УCПД-164-02";
        public const string USPD_164_01_I_K1_K2 = "УCПД164-01И/К1/К2";
        public const string USPD_164_01M_I_K1_K2 = "УCПД164-01MИ/К1/К2";
        public const string USPD164_01M_3_8b2 = "УCПД164-01M(3.8B2ИВЫШE)";

       
        public const string TSE6850 = "ЦЭ6850";
        public const string TSE68501H = "ЦЭ68501Н";
        public const string TSE68502H = "ЦЭ68502Н";
        public const string TSE6823M = "ЦЭ6823m";
        public const string TSE6827M1 = "ЦЭ6827M1";

      
        public const string CE805 = "CE805";
        public const string CE208 = "CE208";
        public const string CE306 = "CE306";
        public const string CE208S7 = "CE208S7";
    }
}
