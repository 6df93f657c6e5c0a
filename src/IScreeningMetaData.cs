/*
 * Declares a contract that builds a metadata string from a section set view, and the screening
 * type values, where 0 marks an undefined type.
 */
using System;
using LanveTec.ENStandard;
using LanveTec.ENStandard.Grid;
using LanveTec.ENStandard.Subsections;
using LanveTec.ENFramework;
using LanveTec.ENFramework.Client;

namespace LanveTec.CynoVel.ConditionScreeningAddins
{
    public interface IScreeningMetaData
    {
        String GetMetaData(ISectionSetView sectionSetView);
    }

    /// <summary>
    /// Screening type enumeration
    /// </summary>
    internal enum ScreeningType
    {
        Undefined = 0,
        Local = 1,
        DOE = 2,
        Duplicate = 3
    }
}
