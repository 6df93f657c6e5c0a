/*
 * Static helpers for the screening addins. GetTargetSectionData exports a section and a template
 * section of another type to xml. It copies values from fields with matching names, covering
 * property list instances and table cells, into the template's xml, and grows its tables to the
 * source row count. Other helpers find a field's name property from its ScreeningConfigAddin
 * listener and read or write a completion flag on a section's first table cell. They also count
 * the steps of a min/max/step range with rounded arithmetic and reject negative numbers typed into
 * numeric or measure properties.
 */
using System;
using System.Globalization;
using System.Xml;
using LanveTec.ENFramework;
using LanveTec.ENStandard.Grid;

namespace LanveTec.CynoVel.ConditionScreeningAddins
{
	internal sealed class Utilities
	{

        #region constants

        /// <summary>
        /// Attribute on the first table cell of a section that marks screening as completed,
        /// written as True or False.
        /// </summary>
        internal const string screeningCompletionAttribute = "screeningCompleted";
        // Plain notation with up to 15 decimals, the most Math.Round takes.
        const string decimalFormat = "0.###############";
        
		#endregion

		#region constructors 

		private Utilities()
		{
		}

        #endregion


        #region Get/Set data from/to any section type.

        /// <summary>
        /// Exports the source section and the first section of the named destination type. When
        /// both share a configuration key, the section element of the source export is returned
        /// unchanged; otherwise the destination export is filled from the source and its section
        /// element returned.
        /// </summary>
        internal static System.Xml.XmlElement GetTargetSectionData(LanveTec.ENFramework.ISection oSourceSection, string oDestSectionType)
        {
			System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
			XmlElement sourceData, targetData;

			sourceData = doc.CreateElement("SourceData");
			targetData = doc.CreateElement("TargetData");

            oSourceSection.AppendData(sourceData, "export");

			LanveTec.ENFramework.IENSectionSetHost ds = oSourceSection.SectionSet.Collection.Connection.SectionTypes[oDestSectionType];
            ds.SectionSet[0].AppendData(targetData, "export");


            if (oSourceSection.SectionConfiguration.Key == ds.SectionSet[0].SectionConfiguration.Key)
            {
				return sourceData.SelectSingleNode("section") as XmlElement;
			}
            else
            {
                // Each target field object is matched to a source object by its field's name
                // attribute; a source table is merged first, otherwise a property list, and fields
                // with neither are left untouched.
                XmlNodeList TargetFields = targetData.SelectNodes("//section/object");

				XmlNode nameNode;
				string name;
				XmlNode srcNode, trgNode;
				XmlNode source, target;

                foreach (XmlNode field in TargetFields)
                {
					nameNode = field.SelectSingleNode("field/@name");
                    if (nameNode != null)
					{
						name = nameNode.Value;
						// A name holding an apostrophe is quoted with double quotes instead.
						srcNode = sourceData.SelectSingleNode("//section/object[field/@name=" + (name.Contains("'") ? "\"" + name + "\"" : "'" + name + "'") + "]");

						if (srcNode != null)
						{
							source = srcNode.SelectSingleNode("tableSection");
							if (source != null)
							{
								trgNode = field.SelectSingleNode("tableSection");
								if (trgNode != null)
								{
									handleTableSection(ref source, ref trgNode);
								}
							}
							else
							{
								source = srcNode.SelectSingleNode("propertyInstances");
								if (source != null)
								{
									trgNode = field.SelectSingleNode("propertyInstances");
									if (trgNode != null)
									{
										handlePropertyListSection(ref source, ref trgNode);
									}
								}
							}
						}
					}
				}
				
				//we dont need the data coming in from rest of the fields in the source, since whatever we want to map has been added to target xml.
				
				return targetData.SelectSingleNode("section") as XmlElement;
			}
        }

		#region handle propertylist section and table section

		/// <summary>
		/// For each target propertyInstance, finds the first source instance whose property has the
		/// same name and copies all its attributes onto the target, overwriting same-named ones;
		/// child elements are not copied, and unmatched target instances keep their values.
		/// </summary>
		private static void handlePropertyListSection(ref XmlNode sourceFieldData, ref XmlNode targetFieldData)
		{
			int propInstances = targetFieldData.SelectNodes("propertyInstance").Count;
			for (int k = 1; k <= propInstances; k++)
			{
				XmlElement xeTrgInstanceNode = targetFieldData.SelectSingleNode("propertyInstance[position()='" + k + "']") as XmlElement;
				if (xeTrgInstanceNode != null)
				{
					XmlElement propNodeTrg = xeTrgInstanceNode.SelectSingleNode("property") as XmlElement;
					if (propNodeTrg != null)
					{
						string nameTrg = propNodeTrg.GetAttribute("name");
						// START iterating through each propertyInstance
						for (int t = 1; t <= sourceFieldData.SelectNodes("propertyInstance").Count; t++)
						{
							XmlElement xeSrcInstance = sourceFieldData.SelectSingleNode("propertyInstance[position()='" + t + "']") as XmlElement;
							if (xeSrcInstance != null)
							{
								XmlElement propNodeSrc = xeSrcInstance.SelectSingleNode("property") as XmlElement;
								if (propNodeSrc != null)
								{
									if (propNodeSrc.GetAttribute("name") == nameTrg)
									{
										foreach (XmlAttribute attrib in xeSrcInstance.Attributes)
										{
											xeTrgInstanceNode.SetAttribute(attrib.Name, attrib.Value);
										}
										break;
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Gives the target table the source's row count, then copies cell attributes column by
		/// column, matching columns by property name. Example: target rowCount 1 and source
		/// rowCount 3 adds two rows, sets the target rowCount to 3 and fills all three rows from
		/// the source.
		/// </summary>
		private static void handleTableSection(ref XmlNode sourceFieldData, ref XmlNode targetFieldData)
		{
			int srcRowCount, trgRowCount;
			srcRowCount = 0;
			trgRowCount = 0;
			string nameTrg = "";

			//use target rowCount for incrimenting
			XmlNode trgCount = targetFieldData.SelectSingleNode("@rowCount");
			XmlNode srcCount = sourceFieldData.SelectSingleNode("@rowCount");

			// Counts are read, and the target's value replaced, only when both tables carry
			// rowCount; otherwise both stay 0 and no rows are added, as with unparsable text.
			if (trgCount != null && srcCount != null)
			{
				int.TryParse(trgCount.Value, out trgRowCount);
				int.TryParse(srcCount.Value, out srcRowCount);

				trgCount.Value = srcCount.Value;
			}

			int totalProperties = targetFieldData.SelectNodes("tableProperty").Count;

			//add the row at end in Target xml to be fetched later. Find out what the width and height should be
			for (int j = trgRowCount; j < srcRowCount; j++)
			{
				XmlElement tableElement;
				tableElement = targetFieldData.OwnerDocument.CreateElement("tableRow");
				string height = "330", width = "0";

				if (trgRowCount == 1)
				{
					XmlElement holdValues = targetFieldData.SelectSingleNode("tableRow") as XmlElement;
					height = holdValues.GetAttribute("height");
					width = holdValues.GetAttribute("width");
				}
				tableElement.SetAttribute("height", height);
				tableElement.SetAttribute("width", width);

				for (int d = 0; d < totalProperties; d++)
				{
					XmlElement tableCell = targetFieldData.OwnerDocument.CreateElement("tableCell");
					tableElement.AppendChild(tableCell);
				}

				targetFieldData.AppendChild(tableElement);
			}

			//start iteration through table properties and match the names, if found then assign properties to target
			for (int t = 1; t <= totalProperties; t++)
			{
				int matchedPropPosition = -1;

				XmlElement trgProp = targetFieldData.SelectSingleNode("tableProperty[position()='" + t + "']/property") as XmlElement;
				if (trgProp != null)
					nameTrg = trgProp.GetAttribute("name");

				//1st Loop to find matching property according to name
				for (int x = 1; x <= sourceFieldData.SelectNodes("tableProperty").Count; x++)
				{
					if ((sourceFieldData.SelectSingleNode("tableProperty[position()='" + x + "']/property") as XmlElement).GetAttribute("name") == nameTrg)
					{
						matchedPropPosition = x;
						break;
					}
				}
				//if match found do the following //responsible for assigning properties to tableCell attributes
				if (matchedPropPosition != -1)
				{
					// Iterates the rows both tables have; after the growth step this is the
					// source row count, and target rows past the source's keep their values.
					for (int k = 1; k <= targetFieldData.SelectNodes("tableRow").Count && k <= sourceFieldData.SelectNodes("tableRow").Count; k++)
					{
						XmlNode trgRow = targetFieldData.SelectNodes("tableRow")[k - 1];
						XmlNode srcRow = sourceFieldData.SelectNodes("tableRow")[k - 1];
						XmlElement modifyTrgTableCell = trgRow.SelectSingleNode("tableCell" + "[position()=" + t + "]") as XmlElement;
						XmlElement modifiedSrcTableCell = srcRow.SelectSingleNode("tableCell" + "[position()=" + matchedPropPosition + "]") as XmlElement;

						// Attributes are set one by one on the existing target cell, so attributes
						// that only the target has are kept.
						foreach (XmlAttribute attrib in modifiedSrcTableCell.Attributes)
						{
							modifyTrgTableCell.SetAttribute(attrib.Name, attrib.Value);
						}
					}
				}
			}
		} 
		#endregion

        #endregion


        #region custom functions 

		/* Get Property name from its status addin */
		internal static string GetNameProperty(LanveTec.ENFramework.IField field)
		{
			// Returns the name of the first name property found on a ScreeningConfigAddin among
			// the field's listeners, or null when none has one.
			string nameProperty = null;

			foreach (IAddinHost host in field.FieldListeners)
			{
				if (host.Tag is ScreeningConfigAddin)
				{
					ScreeningConfigAddin statusAddinTag = (ScreeningConfigAddin)host.Tag;
					if (statusAddinTag.ConfigObj.NameProperty != null)
					{
						nameProperty = statusAddinTag.ConfigObj.NameProperty.Name;
						break;
					}
				}
			}

			return nameProperty;
		}

		/* Set Completion attribute on tableCell element */
		internal static void SetCompletionAttribute(ISection section, bool attributeVal)
		{
			// Convert.ToString on a bool gives True or False; nothing is written when the section
			// has no table field.
			LanveTec.ENStandard.Grid.TableSectionCell sectionCell = GetFirstTableSectionCell(section);
			if (sectionCell != null)
			{
				sectionCell.SetAttribute(screeningCompletionAttribute, Convert.ToString(attributeVal));
			}
		}

		
		/* Get Completion attribute from tableCell element */
		internal static bool GetCompletionAttribute(ISection section)
		{
			TableSectionCell sectionCell = GetFirstTableSectionCell(section);
			// A section with no table field, or a cell without the attribute, reads as not
			// completed.
			if (sectionCell == null || sectionCell.GetAttribute(screeningCompletionAttribute).Length == 0)
			{
				return false;
			}
			else
				return NonNull.NonNullBoolean(sectionCell.GetAttribute(screeningCompletionAttribute));
		}

		
		/* Get First Table Section Cell in the section */
		internal static TableSectionCell GetFirstTableSectionCell(ISection section)
		{
			// Takes the first field whose Tag is a TableField and returns the Tag of that field's
			// cell in the section; null when there is none.
			TableSectionCell ret = null;

			foreach (ENFramework.IField field in section.SectionConfiguration.Fields)
			{
				if (field.Tag is TableField)
				{
					ret = (TableSectionCell)section.SectionCells[field].Tag;
					break;
				}
			}

			return ret;
		}

		 #endregion 

		#region Reaction enumerator

		/// <summary>
		/// Counts digits after the decimal point in each value's string form. Example: min 1, max
		/// 2.5, step 0.25 gives 2. The values are written with a '.' separator and no exponent,
		/// whatever the culture.
		/// </summary>
		internal static int GetMaxDecimalLength(double minVal, double maxVal, double stepVal)
		{
			// Splitting on '.' yields two parts only when there is a fractional part, so an
			// integer such as 2 counts 0.
			string[] stepStr = stepVal.ToString(decimalFormat, CultureInfo.InvariantCulture).Split('.');
			int stepStrLength = 0;
			if (stepStr.Length == 2)
			{
				stepStrLength = stepStr[1].Substring(0, stepStr[1].Length).Length;
			}

			string[] minStr = minVal.ToString(decimalFormat, CultureInfo.InvariantCulture).Split('.');
			int minStrLength = 0;
			if (minStr.Length == 2)
			{
				minStrLength = minStr[1].Substring(0, minStr[1].Length).Length;
			}

			string[] maxStr = maxVal.ToString(decimalFormat, CultureInfo.InvariantCulture).Split('.');
			int maxStrLength = 0;
			if (maxStr.Length == 2)
			{
				maxStrLength = maxStr[1].Substring(0, maxStr[1].Length).Length;
			}

			return Math.Max(stepStrLength, Math.Max(minStrLength, maxStrLength));
		}

		internal static int GetExperimentCounter(double minVal, double maxVal, double stepVal)
		{
			// Each step is rounded to the most decimals in the inputs, so repeated addition does
			// not drift past maxVal. Example: min 1, max 2, step 0.25 counts 1, 1.25, 1.5, 1.75
			// and 2, giving 5; a max below min gives 0.
			int maxlength = Utilities.GetMaxDecimalLength(minVal, maxVal, stepVal);
			
			int counter = 0;
			for (double step = minVal; step <= maxVal; step = Math.Round(step + stepVal, maxlength))
			{
				counter++;
			}

			return counter;
		}
		#endregion


        /// <summary>
        /// An empty string passes unchecked. Measure properties are parsed in their configured unit
        /// and numeric ones without a unit. Text that does not parse, and any other property type,
        /// passes silently, while a parsed negative number throws ArgumentException naming the
        /// property's nickname.
        /// </summary>
        internal static void CheckValidNumber(string numberString, PropertyConfiguration propConfig)
        {
            if (numberString.Length > 0)
            {
                double number, power;
                Unit numUnit;

                IPropertyType propType = propConfig.PropertyType;

                if (propType is MeasurePropertyType)
                {
                    if (!((MeasurePropertyType)propType).TryParse(numberString, ((MeasurePropertyType)propType).Units[propConfig.PropertyUnits], out number, out power, out numUnit))
                        return;

                    if (number < 0)
                        throw new ArgumentException(String.Format("the property '{0}' cannot be less than zero (entered value is {1})", propConfig.Nickname, numberString));
                }
                else if (propType is NumericPropertyType)
                {
                    if (!NumericPropertyType.TryParse(numberString, out number, out power))
                        return;

                    if (number < 0)
                        throw new ArgumentException(String.Format("the property '{0}' cannot be less than zero (entered value is {1})", propConfig.Nickname, numberString));
                }
            }
        }
	}
	
}
