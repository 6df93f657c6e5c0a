/*
 * Carries changes from experiment sections back into a screen document's summary rows, and deletes
 * a summary row when its experiment section is deleted. On a value change in a section hosted by a
 * subsection, the handler finds the screen document that enumerates the owning section. It reads
 * the edited value, with the unit text removed for measure properties, and converts it into each
 * matching screened property's UnitType. It then writes the result to the row that targets the
 * edited section. Conversion keeps the input string's digit count through GetNumSigDig and
 * SigNumberFormat, and a value that fails to parse or convert is copied unchanged. Which handler
 * gets attached depends on whether the host is a section configuration or a property grid field.
 */
using System;
using System.Linq;
using LanveTec.ENFramework;
using LanveTec.ENStandard;
using LanveTec.ENStandard.Subsections;
using LanveTec.ENFramework.Client;
using LanveTec.ENStandard.Grid;


namespace LanveTec.CynoVel.ConditionScreeningAddins
{
    public class UpdateScreenSummaryAddin : ENAddin
    {
        #region Constructor

        public UpdateScreenSummaryAddin(AddinHost host)
            : base(host)
        {
            InitializeEventHandlers();
        }

        #endregion Constructor

        #region Initialization

        private void InitializeEventHandlers()
        {
            if (this.Host.Container is IENCSectionConfiguration)
            {
                IENCSectionConfiguration iSectionType = (IENCSectionConfiguration)Host.Container;
                iSectionType.SectionDeleted += (iSectionType_SectionDeleted);
            }
            else if (this.Host.Container is IField)
            {
                IField iField = (IField)this.Host.Container;
                if (iField.Tag is PropertyGridField)
                {
                    PropertyGridField propGridField = (PropertyGridField)iField.Tag;
                    propGridField.ValueChanged += (propGridField_ValueChanged);
                }
            }

        }

        #endregion Initialization

        #region Private Methods

        /// <summary>
        /// Counts the digits of a number string after removing leading zeros and zeros right after
        /// the decimal point. For example, "0.050" becomes ".50" and yields 2, while "123.40"
        /// yields 5. A string with no digits yields 1, so the result is never below 1.
        /// </summary>
        private static int GetNumSigDig(string s)
        {
            int i;
            int digit;
            while (s.StartsWith("0"))
                s = s.Substring(1);
            // Each pass drops one zero after the point, so ".005" becomes ".05" and then ".5".
            while (s.StartsWith(".0"))
                s = "." + s.Substring(2);

            int digitCount = 0;
            for (i = 0; i < s.Length; i++) 
            {
                // Any character that parses as a single digit is counted, so signs, points and
                // letters are ignored.
                if (int.TryParse(s.Substring(i, 1), out digit))
	                digitCount++;
            }
            if (digitCount > 0)
                return digitCount;
            else
                return 1;
        }

        /// <summary>
        /// Returns a custom numeric format string, not a formatted number. Zeros before the point
        /// become integer placeholders and zeros after it become decimal places, sized so that d
        /// shows about numSigDigs digits. For example, 123.4 with 4 digits loops twice and gives
        /// "000.0", and 0.05 with 1 digit gives "0.00".
        /// </summary>
        private static string SigNumberFormat(double d, int numSigDigs)
        {
            double d1 = Math.Abs(d);
            // A value below 1 that would round up to 1 at numSigDigs places is treated as 1. For
            // example, 0.96 with 1 digit gives (9.6+0.5)/10 = 1.01, so the format becomes "0" and
            // the number prints as 1.
            if ((d1 < 1) & ((d1 * Math.Pow(10, numSigDigs) + 0.5) / Math.Pow(10, numSigDigs) >= 1))
                d1 = 1;

            // Zero gets numSigDigs-1 decimal places, for example "0.00" for 3 digits. A count of 0
            // would make the string length negative, which new string rejects, hence the separate
            // "0.0" case.
            if (d1 == 0)
                if (numSigDigs == 0)
                    return "0.0";
                else
                    return "0." + new string('0', numSigDigs-1);
            else if (d1 < 1)
            {
                string s = "0.";
                // Each multiplication by 10 adds one decimal place, until the first significant
                // digit reaches the units position.
                while (d1 < 1)
                {
                    s = s + "0";
                    d1 = d1 * 10; 
                }
                return s + new string('0', numSigDigs-1);
            }
            else
            {   string s = "0";
                // Each division by 10 adds one integer placeholder, so s holds one zero per
                // integer digit.
                while (d1 >= 10)
                {
                    s = s + "0";
                    d1 = d1 / 10;
                }
                // When the integer digits already reach numSigDigs, no decimals are added. For
                // example, 12345 with 3 digits gets format "00000" and prints all five digits.
                if (s.Length >= numSigDigs)
                    return s;
                else return s + "." + new string('0', numSigDigs-s.Length);
            }
        }

        /// <summary>
        /// Returns value unchanged when either unit is null or both are the same unit. Otherwise it
        /// converts through the normalized value and reformats using the digit count of the input
        /// text.
        /// </summary>
        private string ConvertedValue(string value, LanveTec.ENStandard.Grid.Unit valueUnit, LanveTec.ENStandard.Grid.Unit targetUnit)
        {
            if (valueUnit == null || targetUnit == null || valueUnit == targetUnit)
                return value;                  

            // Any exception from parsing or conversion leaves the input string as the result,
            // because value is reassigned only after every step succeeds.
            try
            {
                double dValue = double.Parse(value);
                dValue = targetUnit.GetDenormalizedValue(valueUnit.GetNormalizedValue(dValue)); //avoid convert issue. i.e. character -> molar will cause value out of range exception
                // Digits are counted on the original text, so an input of "2.50" keeps three
                // significant digits after conversion.
                int nSigDigs = GetNumSigDig(value);
                value = dValue.ToString(SigNumberFormat(dValue, nSigDigs));
            }
            catch (Exception)
            {   
                //do nothing. The reason is that value can't be converted to double. i.e. 9-11         
            }

            return value;
        }

        /// <summary>
        /// Acts only on sections hosted in a subsection; edits anywhere else return at once.
        /// </summary>
        private void propGridField_ValueChanged(object sender, GridCellEventArgs e)
        {
            if (!(e.SectionCell.SectionSet.Container is Subsection))
                return;

            ScreenDocument screenDoc = null;
            // The search covers the section set that contains the section owning the subsection.
            ISectionSet sectionSet = ((Subsection)e.SectionCell.SectionSet.Container).SectionCell.Section.SectionSet;
            foreach (ISection section in sectionSet)
            {
                foreach (IField field in section.SectionConfiguration.Fields)
                {
                    if (field.Tag is ScreenDocumentField)
                    {
                        screenDoc = (ScreenDocument)(section.SectionCells[field].Tag);
                        // Only the first ScreenDocumentField of each section is examined. It is
                        // kept only if it enumerates the owning section; otherwise the search
                        // moves on to the next section.
                        if (((Subsection)e.SectionCell.SectionSet.Container).SectionCell.Section.Name != screenDoc.EnumerationContainerSectionName)
                            screenDoc = null;
                        break;
                    }
                }
                if (screenDoc != null)
                    break;
            }
            // Nothing is written when no document enumerates the owning section, or while the
            // document reports IsCreatingExperiments.
            if (screenDoc == null || screenDoc.IsCreatingExperiments)
                return;
            string fieldName = e.SectionCell.Field.Name;
            string propertyName = e.GridCell.Name;
            string value = string.Empty;
            LanveTec.ENStandard.Grid.Unit valueUnit = null;
            if (e.GridCell is TableCell)
            {
                TableCell cell = (TableCell)e.GridCell;
                TableSectionCell sectionCell = (TableSectionCell)e.SectionCell.Tag;
                TableProperty tableProperty = null;
                if (sectionCell.TableProperties.TryGet(propertyName, out tableProperty))
                {
                    if (tableProperty.Configuration.PropertyType is MeasurePropertyType)
                    {
                        if (cell.Value != null)
                        {
                            // For a measure property, the unit is looked up from the cell's whole
                            // trimmed text. When one is found, its name is removed from the text
                            // to leave the number; when none is found, value stays empty.
                            valueUnit = ((MeasurePropertyType)tableProperty.Configuration.PropertyType).Units.GetUnit(cell.Value.ToString().Trim());
                            if (valueUnit != null)
                                value = e.GridCell.Value.ToString().Replace(valueUnit.Name, "").Trim();
                        }
                    }
                    else
                    {
                        // A non-measure value is taken as plain text with no unit, so
                        // ConvertedValue returns it unchanged.
                        if (cell.Value != null) 
                            value = e.GridCell.Value.ToString();
                    
                    }
                }
            }
            else if (e.GridCell is PropertyInstance)
            {
                PropertyListCell sectionCell = (PropertyListCell)e.SectionCell.Tag;
                PropertyInstance propertyInstance = null;
                if (sectionCell.PropertyInstances.TryGet(propertyName, out propertyInstance))
                {
                    if (propertyInstance.Configuration.PropertyType is MeasurePropertyType)
                    {
                        if (propertyInstance.Value != null)
                        {
                            valueUnit = ((MeasurePropertyType)propertyInstance.Configuration.PropertyType).Units.GetUnit(propertyInstance.Value.ToString().Trim());
                            if (valueUnit != null)
                                value = e.GridCell.Value.ToString().Replace(valueUnit.Name, "").Trim();
                        }
                    }
                    else
                    {
                        if (propertyInstance.Value != null)
                            value = e.GridCell.Value.ToString();

                    }
                }
            }
            // Only summary rows whose target is the edited section are updated.
            string sectionName = e.SectionCell.Section.Name;
            foreach (ScreenDocumentRow row in screenDoc.Rows)
            {
                if (row.TargetSectionName == sectionName)
                {
                    foreach (ScreenDocumentProperty property in screenDoc.ScreenedProperties)
                    {
                        //Unit changes
                        //The valueunit is the value's unit, used to convert to orginal unit.
                        //The targetUnit is the unit will be used to convert to
                        LanveTec.ENStandard.Grid.Unit targetUnit = null;
                        // The target unit is the unit of the same measure whose Name equals the
                        // property's UnitType. When none matches, it stays null and the value is
                        // copied without conversion.
                        if (valueUnit != null)
                        {
                            foreach (LanveTec.ENStandard.Grid.Unit u in valueUnit.Measure.Units)
                            {
                                if (u.Name == property.UnitType)
                                {
                                    targetUnit = u;
                                    break;
                                }
                            }
                        }

                        if (property.FieldName == fieldName && property.PropertyName == propertyName)
                        {
                            if (e.GridCell is TableCell)
                            {
                                // A table edit reaches only the screened property bound to the
                                // edited table row's index.
                                if (property.OriginalRowIndex == ((TableCell)e.GridCell).TableRow.Index)
                                {
                                    row[property].SetCellValue(ConvertedValue(value, valueUnit, targetUnit), false);
                                }
                            }
                            else
                            {
                                // unit changes: convert to the original unit
                                row[property].SetCellValue(ConvertedValue(value, valueUnit, targetUnit), false);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the summary row whose target is the deleted experiment section, within the
        /// screen document that enumerates that subsection's owning section.
        /// </summary>
        private void iSectionType_SectionDeleted(object sender, SectionEventArgs e)
        {
            ISectionSet sectionSet = ((IENSectionSetHost)e.Section.SectionSet.Container.Collection).SectionSet;

            // Only sections deleted from inside a subsection are handled, and enumSectionName is
            // the section that owns that subsection.
            if (!(e.Section.SectionSet.Container is Subsection))
                return;

            string enumSectionName = ((Subsection)e.Section.SectionSet.Container).SectionCell.Section.Name;

            string targetSectionName = e.Section.Name;
            foreach (ISection section in sectionSet)
            {
                foreach (IField field in section.SectionConfiguration.Fields)
                {
                    if (field.Tag is ScreenDocumentField)
                    {
                        ScreenDocument screenDoc = (ScreenDocument)(section.SectionCells[field].Tag);
                        string screenSecName = screenDoc.EnumerationContainerSectionName;
                        // Only screen documents that enumerate the owning section are changed.
                        if (screenSecName == enumSectionName)
                        {
                            foreach (ScreenDocumentRow row in screenDoc.Rows)
                            {
                                if (row.TargetSectionName == targetSectionName)
                                {
                                    // Only the first row with the deleted target is considered. If
                                    // that row is already deleted nothing happens; otherwise that
                                    // one row is deleted.
                                    if (row.IsDeleted) break;
                                    row.ScreenDocument.DeleteRow(row);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion Private Methods
    }
}
