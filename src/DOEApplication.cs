/*
 * Declares two internal enumerations, one choosing a design-of-experiments application and one
 * choosing a study type, each keeping -1 for no selection.
 */
using System.Windows.Forms;
using EnhancedControls;
using LanveTec.ENFramework;
using LanveTec.ENFramework.Client;
using LanveTec.ENStandard;
using LanveTec.ENStandard.Grid;
using LanveTec.ENStandard.Subsections;

namespace LanveTec.CynoVel.ConditionScreeningAddins
{    
    internal enum DOEApplicationEnum 
    {
        Nothing = -1,        
        DesignExpert = 0,
        JMP = 1
    }
    internal enum DOEStudyTypeEnum
    {
        Nothing = -1,
        Factorial = 0,
        ResponseSurface = 1,
        Mixture = 2
    }
   
}
