/*
 * Swaps one structure in a stored reaction drawing for a new one and shifts the nearby objects to
 * make room for its new size. UpdateReactionDrawing finds the row's structure field and reaction
 * listener, loads the stored cdxml into the shared edit form's drawing control, and finds the
 * group whose ID is in the row's "ID" attribute. It empties that group and inserts the new cdxml,
 * then centres the new group on the old bounds. The helper methods work out which objects lie to
 * the right and whether the structure sits above or below an arrow, and they move objects by the
 * change in width. Other groups are moved down 1000 and loose symbols down 2000 while this is
 * done, and are moved back later. Finally the labels are rebuilt and the drawing is written back
 * to the field.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Data;
using LanveTec.ENFramework;
using LanveTec.ENFramework.Client;
using LanveTec.ENStandard;
using LanveTec.ENStandard.Chemistry;
using LanveTec.ENStandard.Chemistry.Stoichiometry;
using LanveTec.ENStandard.Grid;
using LanveTec.CynoVel.SampleManagement;
using System.Threading;
using ChemDrawControlConst11;

namespace LanveTec.CynoVel.ConditionScreeningAddins
{
	/// <summary>
	/// Stateless static helpers; every method works on the drawing control or collections passed to
	/// it.
	/// </summary>
	internal class StructureUpdateUtils
	{
    
    #region Constants
    /// <summary>
    /// Format name used for every cdxml read, write and settings call on the drawing control.
    /// </summary>
    internal const string MIME_XML = "cdxml";
		#endregion

    #region Functions: Update Structure

    /// <summary>
    /// Date: 15th April 2013
    /// </summary>
    /// <param name="field"></param>
    /// <returns></returns>
    internal static string StructurePropertyName(IField field)
    {
      // Returns the structure property name from the first listener whose Tag is a
      // ScreeningConfigAddin with a non-null StructureProperty. A listener without one is skipped,
      // and the result is null when no listener qualifies.
      foreach (IAddinHost addin in field.FieldListeners)
      {
        if ((addin.Tag != null) && addin.Tag is ScreeningConfigAddin)
        {
          ScreeningConfigAddin screeningConfig = (ScreeningConfigAddin)addin.Tag;
          if ((screeningConfig != null) && (screeningConfig.ConfigObj.StructureProperty != null))
            return screeningConfig.ConfigObj.StructureProperty.Name;
        }
      }
      return null;
    }

    /// <summary>
    /// Date: 19th April 2013
    /// </summary>
    /// <param name="tr"></param>
    /// <param name="compoundStructure"></param>
    internal static void UpdateReactionDrawing(TableRow tr, string compoundStructure)
    {
      ChemicalStructure structField = null;
      IAnalyzeRxnCSListener rxnListener = null;
      // The row's "ID" attribute holds the drawing group ID of this row's structure. A value of
      // zero or less, or an empty new structure, means nothing is looked up and the method changes
      // nothing.
      int structureID = NonNull.NonNullNumber(tr.GetAttribute("ID"));

      if (structureID > 0 && !string.IsNullOrEmpty(compoundStructure))
      {
        // The break below leaves only the listener loop, so the field scan goes on. If several
        // structure fields carry a reaction listener, the last one found wins.
        foreach (IField fieldBinding in tr.SectionCell.Section.SectionConfiguration.Fields)
        {
          if (fieldBinding.Tag != null && fieldBinding.Tag is ChemicalStructureField)
          {
            foreach (IAddinHost addin in fieldBinding.FieldListeners)
            {
              if (addin.Tag != null && addin.Tag is IAnalyzeRxnCSListener)
              {
                structField = tr.SectionCell.Section.SectionCells[fieldBinding].Tag as ChemicalStructure;
                rxnListener = (IAnalyzeRxnCSListener)addin.Tag;
                break;
              }
            }
          }
        }
      }

      // Both are needed. Without them no change notification is raised and the drawing is left
      // untouched.
      if (structField != null && rxnListener != null)
      {
        //Add DV links if the records was created through change history
        tr.SectionCell.Connection.OnContentChanging(tr);

        //User may be using cached data.  For now flag the cache as invalid so that its refreshed.  
        //Note that if anything changes in the record, you cannot cache nor can you cancel the invalid flag.  
        //You would still need to save and put invalid flag back again.
        tr.SectionCell.Connection.OnContentCaching(tr);

        // monitor.Complete at the end of this block is reached only if every step inside succeeds.
        // An exception skips it.
        using (ChangeMonitor monitor = new ChangeMonitor(tr))
        {

          bool isReactant;
          // The edit form's drawing control is shared and reused, so whatever it held before is
          // overwritten here.
          EditStructureForm editForm = EditStructureFormUtils.GetInstance().EditStructureForm;
          AxChemDrawControlConst11.AxChemDrawCtl chemDrawCtl = editForm.Drawing;
          // The stored drawing's settings are applied before the new structure is loaded. The
          // following read-back then gives the new structure as cdxml text with those settings.
          chemDrawCtl.ApplySettings(MIME_XML, structField.Cdxml);
          chemDrawCtl.set_Data(MIME_XML, compoundStructure);

          

          string strCdxml = (string)chemDrawCtl.Objects.get_Data(MIME_XML, null, null, null);
          // Reloads the stored reaction, so every step from here on works on the full drawing and
          // not on the new structure alone.
          chemDrawCtl.set_Data(MIME_XML, structField.Cdxml);
          bool recenter = chemDrawCtl.RecenterWhenFitting;
          // Recentering is turned off while objects are moved and inserted below.
          chemDrawCtl.RecenterWhenFitting = false;

          ChemDrawControlConst11.Arrow targetArrow = null;
          ChemDrawControlConst11.Group targetGroup = null;

          List<int> oldGroupIds = new List<int>();
          List<int> oldSymbolIds = new List<int>();
          List<int> moveGroupIds = new List<int>();
          bool structureAboveorBelowtheArrow = false;
          bool structureAboveArrow = false;


          // Only straight arrows are considered when checking for an arrow near the structure.
          List<ChemDrawControlConst11.Arrow> arrowList = ArrowList(chemDrawCtl.Objects.Arrows);

          // The target group is matched by ID. Every other top-level group (no parent, or a parent
          // with ID 0) is recorded, so the inserted group can later be found as the one top-level
          // group not on that list.
          foreach (ChemDrawControlConst11.Group group in chemDrawCtl.Groups)
          {
            if (group.ID == structureID)
            {
              targetGroup = group;
              structureAboveorBelowtheArrow = IsStructureAboveorBelowArrow(chemDrawCtl, targetGroup, arrowList, out targetArrow, out structureAboveArrow);
            }
            else if (group.Group == null || group.Group.ID == 0)
            {
              oldGroupIds.Add(group.ID);
            }
          }
          // If no group has the row's ID, the drawing is not changed, but OnContentChanged still
          // fires and the monitor completes.
          if (targetGroup != null)
          {
            // GetBounds overwrites the group's Bounds rect with the extent of the group's objects.
            Rect targetRect = GetBounds(targetGroup.Bounds, targetGroup.Objects);

            // The row counts as a reactant when its field is the listener's reactants field. Any
            // other field is handled as the product side.
            isReactant = rxnListener.ReactantsField.Field.Name == tr.SectionCell.Field.Name;

            Rect arrowRect = null;
            if (targetArrow != null)
            {
              arrowRect = GetArrowBounds(targetArrow);
            }
            double aboveBelowStructureWidth = 0;
            if (structureAboveorBelowtheArrow)
            {
              // Widest total of other structures on one side of the arrow. MoveObjects compares
              // it, plus the new width, with the arrow length.
              aboveBelowStructureWidth = MaxStructureWidthAboveOrBelowArrow(chemDrawCtl.Groups, arrowRect, targetGroup.ID);
            }

            // Besides listing the objects to the right, this moves loose "+"/"-" captions and
            // symbols down 2000. MoveObjects moves them back up.
            moveGroupIds = RightSideObjects(chemDrawCtl, isReactant, targetRect, arrowList, structureAboveorBelowtheArrow, out oldSymbolIds);

            // Other top-level groups are moved down 1000 during the insert and back up by the same
            // amount after MoveObjects.
            MoveGroupsVertical(chemDrawCtl.Groups, oldGroupIds, 1000);

            targetGroup.Objects.Clear();
            // With more than one fragment, the page content is wrapped in a group element so the
            // inserted structure forms a single group.
            Regex regEx = new Regex("\\<fragment");
            if (regEx.Matches(strCdxml).Count > 1)
            {
              strCdxml = strCdxml.Replace("<page", "<page><group").Replace("</page>", "</group></page>");
            }
            chemDrawCtl.Objects.set_Data(MIME_XML, null, null, null, strCdxml);
            ChemDrawControlConst11.Group newGroup = null;
            // The first top-level group not in oldGroupIds is taken as the newly inserted
            // structure.
            foreach (ChemDrawControlConst11.Group group in chemDrawCtl.Groups)
            {
              if (group.Group == null || group.Group.ID == 0)
              {
                if (!oldGroupIds.Contains(group.ID))
                {
                  newGroup = group;
                  break;
                }
              }
            }
            if (newGroup != null)
            {
              Rect newRect = GetBounds(newGroup.Bounds, newGroup.Objects);
              // Centres the new group on the old one. Example: old centre (100,50) and new centre
              // (80,60) give a move of (20,-10).
              newGroup.Objects.Move(targetRect.Center.X - newRect.Center.X, targetRect.Center.Y - newRect.Center.Y);

              double diffWidth, overlapWidth, diffHeight;
              // Example: old width 60 at left 0, new width 100. diffWidth is 40, and after
              // centring the new left edge is -20. For a reactant not above or below an arrow,
              // MoveObjects then shifts the group by 20 so its left edge stays at 0, and shifts
              // the objects on the right by 40.
              diffWidth = newRect.Width - targetRect.Width;
              overlapWidth = OverlapWidth(chemDrawCtl.Objects.Arrows, targetRect, structureAboveorBelowtheArrow);
              // Example: old height 40, new 60 gives 20. Below an arrow the reactant group is
              // moved down 10, which keeps its top edge in place. Above an arrow the sign is
              // flipped so it moves up 10 and keeps its bottom edge.
              diffHeight = newRect.Height - targetRect.Height;
              // structureAboveArrow is true when the structure sits above the arrow. Growth there
              // must go upward, so the vertical shift is negated.
              if (structureAboveArrow)
              {
                diffHeight = -diffHeight;
              }

              string newId = newGroup.ID.ToString();
              // The row's ID attribute now points to the new group, so a later update finds it.
              tr.SetAttribute("ID", newId);

              if (structureAboveorBelowtheArrow)
              {
                // Adds the new structure's width to the widest side, to be checked against the
                // arrow length.
                aboveBelowStructureWidth = aboveBelowStructureWidth + newRect.Width;
              }

              MoveObjects(chemDrawCtl, newId, diffWidth, overlapWidth, aboveBelowStructureWidth, structureAboveorBelowtheArrow, targetArrow, arrowRect, moveGroupIds, oldSymbolIds, isReactant, diffHeight);

              MoveGroupsVertical(chemDrawCtl.Groups, oldGroupIds, -1000);

              //Generate reaction label for both reactant and product

              GenerateReactionLabels(tr, chemDrawCtl);

              // The name property's Tag is saved before the structure is written back.
              TableSectionCell sectionCell = (TableSectionCell)tr.SectionCell.Tag;
              TableProperty nameProperty = null;
              string origPropertyValue = null;
              string propertyName = Utilities.GetNameProperty(tr.SectionCell.Field);
              if (!string.IsNullOrEmpty(propertyName) && sectionCell.TableProperties.TryGet(propertyName, out nameProperty))
              {
                origPropertyValue = tr[nameProperty].Tag;
              }
              string cdxmlStr = (string)chemDrawCtl.Objects.get_Data(MIME_XML, null, null, null);
              // Writes the whole updated drawing to the structure field, marked modified and
              // forced as a change.
              structField.SetValue(cdxmlStr, isModified: true, forceChange: true);
              if (nameProperty != null)
              {
                // When the name property has a value, the thread blocks for one second before the
                // Tag is checked.
                if (tr[nameProperty].Value != null)
                {
                  Thread.Sleep(TimeSpan.FromMilliseconds(1000));
                }
                // Puts back the Tag saved before SetValue, if it differs now.
                if (tr[nameProperty].Tag != origPropertyValue)
                {
                  tr[nameProperty].Tag = origPropertyValue;
                }
              }
            }
          }
          // Raised whenever a structure field and listener were found, even if the target group
          // was missing.
          tr.SectionCell.Connection.OnContentChanged(tr, "[Object] Changed");
          monitor.Complete();
        }
      }
    }

    /// <summary>
    /// Returns the index of the first TextVals entry equal to propertyVal, or -1 when none is equal
    /// or the list is empty.
    /// </summary>
    internal static int StructureIndex(ScreenDocumentProperty property, string propertyVal)
    {
      for (int iCnt = 0; iCnt < property.TextVals.Count; iCnt++)
      {
        if (propertyVal == property.TextVals[iCnt])
        {
          return iCnt;
        }
      }
      return -1;
    }
    /// <summary>
    /// Date: 15th April 2013
    /// </summary>
    /// <param name="arrows"></param>
    /// <returns></returns>
    internal static List<ChemDrawControlConst11.Arrow> ArrowList(ChemDrawControlConst11.Arrows arrows)
    {
      // Returns the straight arrows only, each once. An empty collection gives an empty list.
      List<ChemDrawControlConst11.Arrow> arrowList = new List<ChemDrawControlConst11.Arrow>();
      if (arrows.Count > 0)
      {
        foreach (ChemDrawControlConst11.Arrow arrow in arrows)
        {
          if (arrow.IsStraightArrow && !arrowList.Contains(arrow))
          {
            arrowList.Add(arrow);
          }
        }
      }
      return arrowList;
    }

    /// <summary>
    /// Date: 15th April 2013
    /// </summary>
    /// <param name="rect"></param>
    /// <param name="objects"></param>
    /// <returns></returns>
    internal static Rect GetBounds(Rect rect, Objects objects)
    {
      // Writes the extent of the objects into the given Rect and returns that same Rect, so
      // whatever was in it before is replaced.
      rect.Left = objects.Left;
      rect.Top = objects.Top;
      rect.Width = objects.Width;
      rect.Height = objects.Height;
      return rect;
    }

    /// <summary>
    /// Date: 15th April 2013
    /// </summary>
    /// <param name="arrow"></param>
    /// <returns></returns>
    internal static Rect GetArrowBounds(IChemDrawArrow arrow)
    {
      // Sets the bounds from the arrow's start and end points, so Left and Top are the smaller
      // coordinates and Width and Height are never negative. Example: start (200,50) and end
      // (100,50) give Left 100, Width 100, Top 50, Height 0.
      Rect rect = arrow.Bounds;
      if (arrow.End.X < arrow.Start.X)
      {
        rect.Left = arrow.End.X;
        rect.Width = arrow.Start.X - arrow.End.X;
      }
      else
      {
        rect.Left = arrow.Start.X;
        rect.Width = arrow.End.X - arrow.Start.X;
      }

      if (arrow.End.Y < arrow.Start.Y)
      {
        rect.Top = arrow.End.Y;
        rect.Height = arrow.Start.Y - arrow.End.Y;
      }
      else
      {
        rect.Top = arrow.Start.Y;
        rect.Height = arrow.End.Y - arrow.Start.Y;
      }
      return rect;
    }

    /// <summary>
    /// Date: 15th April 2013
    /// </summary>
    /// <param name="objectPosition"></param>
    /// <param name="diffWidth"></param>
    /// <returns></returns>
    internal static ChemDrawControlConst11.Point MovePosition(ChemDrawControlConst11.Point objectPosition, double diffWidth)
    {
      // Shifts only X by diffWidth. A negative value moves the object left.
      ChemDrawControlConst11.Point position = objectPosition;
      position.X += diffWidth;
      return position;
    }

    /// <summary>
    /// Date: 15th April 2013
    /// </summary>
    /// <param name="arrowList"></param>
    /// <param name="arrow"></param>
    /// <returns></returns>
    internal static bool IsArrowFound(List<ChemDrawControlConst11.Arrow> arrowList, ChemDrawControlConst11.Arrow arrow)
    {
      // Matches arrows by ID, not by reference.
      foreach (ChemDrawControlConst11.Arrow arrw in arrowList)
      {
        if (arrw.ID == arrow.ID)
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Date: 16th April 2013
    /// </summary>
    /// <param name="chemDrawCtl"></param>
    /// <param name="targetGroup"></param>
    /// <param name="arrowList"></param>
    /// <param name="targetArrow"></param> to hold target Arrow
    /// <param name="structureAboveArrow"></param>
    /// <returns></returns>
    internal static bool IsStructureAboveorBelowArrow(AxChemDrawControlConst11.AxChemDrawCtl chemDrawCtl, ChemDrawControlConst11.Group targetGroup, List<ChemDrawControlConst11.Arrow> arrowList, out ChemDrawControlConst11.Arrow targetArrow, out bool structureAboveArrow)
    {
      // First searches every reaction step for the target group among objects above or below an
      // arrow; objects with no formula are skipped. The break leaves only the current list, so all
      // steps are still scanned.
      targetArrow = null;
      structureAboveArrow = false;
      bool structureAboveorBelowtheArrow = false;
      foreach (ChemDrawControlConst11.ReactionScheme reactionScheme in chemDrawCtl.ReactionSchemes)
      {
        foreach (ChemDrawControlConst11.ReactionStep reactionStep in reactionScheme.ReactionSteps)
        {
          foreach (ChemDrawControlConst11.Objects objects in reactionStep.ObjectsAboveArrow)
          {
            if (objects.Formula != null && ChemicalStructureControl.GetGroupID(objects) == targetGroup.ID)
            {
              structureAboveorBelowtheArrow = true;
              structureAboveArrow = true;
              break;
            }
          }

          foreach (ChemDrawControlConst11.Objects objects in reactionStep.ObjectsBelowArrow)
          {
            if (objects.Formula != null && ChemicalStructureControl.GetGroupID(objects) == targetGroup.ID)
            {
              structureAboveorBelowtheArrow = true;
              break;
            }
          }
        }
      }
      if (structureAboveorBelowtheArrow)
      {
        foreach (ChemDrawControlConst11.Arrow arrow in arrowList)
        {
          if (arrow != null)
          {
            Rect targetRect = GetBounds(targetGroup.Bounds, targetGroup.Objects);
            Rect arrowRect = GetArrowBounds(arrow);
            // The arrow must overlap the structure horizontally, and the structure's top must be
            // at or above the arrow's top, or its bottom at or below the arrow's bottom. Example:
            // an arrow from x 100 to 200 at y 50 matches a structure spanning x 120 to 180 and y 0
            // to 40.
            if ((targetRect.Right >= arrowRect.Left && targetRect.Left <= arrowRect.Right) && ((targetRect.Top <= arrowRect.Top || targetRect.Bottom >= arrowRect.Bottom)))
            {
              targetArrow = arrow;
              break;
            }
          }
        }
      }
      // The above/below layout measures against the arrow, so with no such arrow the structure
      // is laid out like any other.
      return structureAboveorBelowtheArrow && targetArrow != null;
    }

    /// <summary>
    /// Date: 15th April 2013
    /// </summary>
    /// <param name="chemDrawCtl"></param>
    /// <param name="isReactant"></param>
    /// <param name="targetRect"></param>
    /// <param name="arrowList"></param>
    /// <param name="structureAboveorBelowtheArrow"></param>
    /// <param name="oldSymbolIds"></param> Formula Objects with no group
    /// <returns></returns>
    internal static List<int> RightSideObjects(AxChemDrawControlConst11.AxChemDrawCtl chemDrawCtl, bool isReactant, ChemDrawControlConst11.Rect targetRect, List<ChemDrawControlConst11.Arrow> arrowList, bool structureAboveorBelowtheArrow, out List<int> oldSymbolIds)
    {
      // Collects IDs of groups, captions, symbols and graphics whose left edge is strictly right
      // of the target's right edge. The IDs of different object kinds share one list. Arrows are
      // listed by role, not by position: every top-level arrow for a reactant, and for a product
      // only the straight arrows, and only when the structure sits above or below an arrow.
      List<int> moveGroupIds = new List<int>();
      oldSymbolIds = new List<int>();

      foreach (ChemDrawControlConst11.Group group in chemDrawCtl.Groups)
      {
        if ((targetRect.Right < GetBounds(group.Bounds, group.Objects).Left) && !moveGroupIds.Contains(group.ID))
        {
          moveGroupIds.Add(group.ID);
        }
      }

      foreach (ChemDrawControlConst11.Caption caption in chemDrawCtl.Captions)
      {
        if (caption.Group == null || caption.Group.ID == 0)
        {
          // Loose "+" and "-" captions with Fragment ID 0 are moved down 2000 and recorded.
          // MoveObjects moves them back by -2000.
          if (caption.Text == "+" || caption.Text == "-")
          {
            if (caption.Fragment.ID == 0)
            {
              oldSymbolIds.Add(caption.ID);
              caption.Position = MoveObjectsVertical(caption.Position, 2000);
            }
          }
          if ((targetRect.Right < caption.Bounds.Left) && !moveGroupIds.Contains(caption.ID))
          {
            moveGroupIds.Add(caption.ID);
          }
        }
      }
      foreach (ChemDrawControlConst11.Symbol symbol in chemDrawCtl.Objects.Symbols)
      {
        if (symbol.Group == null || symbol.Group.ID == 0)
        {
          // Symbols with Fragment ID 0 are moved down 2000 and recorded in the same way.
          if (symbol.Fragment.ID == 0)
          {
            oldSymbolIds.Add(symbol.ID);
            symbol.Position = MoveObjectsVertical(symbol.Position, 2000);
          }
          if ((targetRect.Right < symbol.Bounds.Left) && !moveGroupIds.Contains(symbol.ID))
          {
            moveGroupIds.Add(symbol.ID);
          }
        }
      }
      foreach (ChemDrawControlConst11.Graphic graphic in chemDrawCtl.Graphics)
      {
        if ((graphic.Group == null || graphic.Group.ID == 0) && (targetRect.Right < graphic.Bounds.Left) && !moveGroupIds.Contains(graphic.ID))
        {
          moveGroupIds.Add(graphic.ID);
        }
      }
      foreach (ChemDrawControlConst11.Arrow arrow in chemDrawCtl.Objects.Arrows)
      {
        if (arrow.Group == null || arrow.Group.ID == 0)
        {
          if (isReactant || (structureAboveorBelowtheArrow && IsArrowFound(arrowList, arrow)))
          {
            if (!moveGroupIds.Contains(arrow.ID))
            {
              moveGroupIds.Add(arrow.ID);
            }
          }
        }
      }
      return moveGroupIds;
    }

    /// <summary>
    /// Date: 16th April 2013
    /// </summary>
    /// <param name="groups"></param>
    /// <param name="arrowRect"></param>
    /// <param name="modifiedGroupID"></param>
    /// <returns></returns>
    internal static double MaxStructureWidthAboveOrBelowArrow(ChemDrawControlConst11.Groups groups, Rect arrowRect, int modifiedGroupID)
    {
      // Sums the widths of top-level groups, other than the modified one, that overlap the arrow
      // horizontally, separately above and below, and returns the larger sum. Example: 50+30 above
      // and 60 below gives 80. A group reaching past both the arrow's top and bottom is counted on
      // neither side.
      double maxWidth = 0;
      double aboveArrowTotalWidth = 0;
      double belowArrowTotalWidth = 0;
      foreach (ChemDrawControlConst11.Group group in groups)
      {
        if (group.Group == null || group.Group.ID == 0)
        {
          if (group.ID != modifiedGroupID)
          {
            Rect groupRect = GetBounds(group.Bounds, group.Objects);
            if ((groupRect.Right >= arrowRect.Left && groupRect.Left <= arrowRect.Right))
            {
              if ((groupRect.Top <= arrowRect.Top) && (groupRect.Bottom <= arrowRect.Bottom))
              {
                aboveArrowTotalWidth += groupRect.Width;
              }
              else if ((groupRect.Bottom >= arrowRect.Bottom) && (groupRect.Top >= arrowRect.Top))
              {
                belowArrowTotalWidth += groupRect.Width;
              }
            }
          }
        }
      }
      maxWidth = belowArrowTotalWidth >= aboveArrowTotalWidth ? belowArrowTotalWidth : aboveArrowTotalWidth;
      return maxWidth;
    }

    /// <summary>
    /// Date: 16th April 2013
    /// </summary>
    /// <param name="arrows"></param>
    /// <param name="targetRect"></param>
    /// <param name="structureAboveorBelowtheArrow"></param>
    /// <returns></returns>
    internal static double OverlapWidth(ChemDrawControlConst11.Arrows arrows, ChemDrawControlConst11.Rect targetRect, bool structureAboveorBelowtheArrow)
    {
      // For each top-level arrow that overlaps the target, adds target width minus arrow width,
      // then adds a margin of 40 to any non-zero total. Example: target 120 and arrow 80 give 80.
      // The result is always 0 when the structure is above or below an arrow.
      double overlapWidth = 0;

      foreach (ChemDrawControlConst11.Arrow arrow in arrows)
      {
        if (arrow.Group == null || arrow.Group.ID == 0)
        {
          if (targetRect.Overlaps(arrow.Bounds) && !structureAboveorBelowtheArrow)
          {
            overlapWidth = overlapWidth + ((targetRect.Width) - (arrow.Bounds.Width));
          }
        }
      }

      if (overlapWidth != 0)
      {
        overlapWidth += 40;
      }
      return overlapWidth;
    }

    /// <summary>
    /// Date: 15th April 2013
    /// </summary>
    /// <param name="chemDrawCtl"></param>
    /// <param name="newId"></param>
    /// <param name="diffWidth"></param>
    /// <param name="overlapWidth"></param>
    /// <param name="maxAboveBelowStructureWidth"></param>
    /// <param name="structureAboveorBelowtheArrow"></param>
    /// <param name="targetArrow"></param>
    /// <param name="arrowRect"></param>
    /// <param name="moveGroupIds"></param>
    /// <param name="oldSymbolIds"></param>
    /// <param name="isReactant"></param>
    /// <param name="diffHeight"></param>
    internal static void MoveObjects(AxChemDrawControlConst11.AxChemDrawCtl chemDrawCtl, string newId, double diffWidth, double overlapWidth, double maxAboveBelowStructureWidth, bool structureAboveorBelowtheArrow, ChemDrawControlConst11.Arrow targetArrow, ChemDrawControlConst11.Rect arrowRect, List<int> moveGroupIds, List<int> oldSymbolIds, bool isReactant, double diffHeight)
    {
      // Becomes true once any other group is shifted in the above/below case. Only then is the
      // target arrow stretched.
      bool isAdjusted = false;
      foreach (ChemDrawControlConst11.Group group in chemDrawCtl.Groups)
      {
        if (group.Group == null || group.Group.ID == 0)
        {
          if (group.ID == Convert.ToInt32(newId))
          {
            // New group: a reactant moves by half the width change, plus half the height change
            // when above or below an arrow. A product also moves by the overlap width.
            if (isReactant && !structureAboveorBelowtheArrow)
            {
              group.Objects.Move((diffWidth / 2), 0);
            }
            else if (isReactant && structureAboveorBelowtheArrow != false)
            {
              group.Objects.Move((diffWidth / 2), (diffHeight / 2));
            }
            else
            {
              group.Objects.Move((diffWidth / 2) + overlapWidth, 0);
            }
          }
          else
          {
            if (moveGroupIds.Contains(group.ID))
            {
              // In UpdateReactionDrawing the flag is only true once a target arrow was found, so
              // arrowRect is always set when it is read here.
              if (((arrowRect != null) && (structureAboveorBelowtheArrow != false)))
              {
                group.Objects.Move((diffWidth), 0);
                isAdjusted = true;
              }
              else
              {
                group.Objects.Move((diffWidth + overlapWidth), 0);
              }
            }
          }
        }
      }
      if (overlapWidth != 0)
      {
        // From here on, captions, symbols, graphics and arrows move by the width change plus any
        // overlap.
        diffWidth += overlapWidth;
      }
      foreach (ChemDrawControlConst11.Caption caption in chemDrawCtl.Captions)
      {
        if (oldSymbolIds.Contains(caption.ID))
        {
          caption.Position = MoveObjectsVertical(caption.Position, -2000);
        }
        if (caption.Fragment.ID == 0 && moveGroupIds.Contains(caption.ID))
        {
          // In the above/below case, captions stay put while the combined width still fits the
          // arrow. Example: arrow 150 and combined 120 means no move; combined 180 means they
          // move.
          if (!structureAboveorBelowtheArrow || !(maxAboveBelowStructureWidth <= arrowRect.Width)) 
          {
            caption.Position = MovePosition(caption.Position, diffWidth);
          }
        }
      }
      foreach (ChemDrawControlConst11.Symbol symbol in chemDrawCtl.Objects.Symbols)
      {
        if (oldSymbolIds.Contains(symbol.ID))
        {
          symbol.Position = MoveObjectsVertical(symbol.Position, -2000);
        }
        if (symbol.Fragment.ID == 0 && moveGroupIds.Contains(symbol.ID))
        {
          if (!structureAboveorBelowtheArrow || !(maxAboveBelowStructureWidth <= arrowRect.Width))
            symbol.Position = MovePosition(symbol.Position, diffWidth);
        }
      }
      foreach (ChemDrawControlConst11.Graphic graphic in chemDrawCtl.Graphics)
      {
        if (graphic.Group == null || graphic.Group.ID == 0)
        {
          if (moveGroupIds.Contains(graphic.ID))
          {
            if (!structureAboveorBelowtheArrow || !(maxAboveBelowStructureWidth <= arrowRect.Width))
              graphic.Position = MovePosition(graphic.Position, diffWidth);
          }
        }
      }
      foreach (ChemDrawControlConst11.Arrow arrow in chemDrawCtl.Objects.Arrows)
      {
        if (arrow.Group == null || arrow.Group.ID == 0)
        {
          if (moveGroupIds.Contains(arrow.ID))
          {
            if (structureAboveorBelowtheArrow)
            {
              // The target arrow is stretched by moving only its start X, so its end stays fixed.
              // Other listed arrows move only when they lie to the right of it.
              if (targetArrow != null && targetArrow.ID == arrow.ID)
              {
                if (isAdjusted)
                {
                  ChemDrawControlConst11.Point start = arrow.Start;
                  start.X = arrow.Start.X + diffWidth;
                  arrow.Start = start;
                }
              }
              else if (targetArrow.Left < arrow.Left)
              {
                arrow.Position = MovePosition(arrow.Position, diffWidth);
              }
            }
            else
            {
              arrow.Position = MovePosition(arrow.Position, diffWidth);
            }
          }
        }
      }
    }

    /// <summary>
    /// Date: 15th April 2013
    /// </summary>
    /// <param name="groups"></param>
    /// <param name="groupIds"></param>
    /// <param name="moveHeight"></param>
    internal static void MoveGroupsVertical(ChemDrawControlConst11.Groups groups, List<int> groupIds, int moveHeight)
    {
      // Only top-level groups whose ID is listed are moved. A negative moveHeight moves them up.
      foreach (ChemDrawControlConst11.Group group in groups)
      {
        if (group.Group == null || group.Group.ID == 0)
        {
          if (groupIds.Contains(group.ID))
          {
            group.Objects.Move(0, (double)moveHeight);
          }
        }
      }
    }

    /// <summary>
    /// Date: 15th April 2013
    /// </summary>
    /// <param name="objectPosition"></param>
    /// <param name="verticalDiff"></param>
    /// <returns></returns>
    internal static ChemDrawControlConst11.Point MoveObjectsVertical(ChemDrawControlConst11.Point objectPosition, double verticalDiff)
    {
      // Shifts only Y by verticalDiff. It is used with +2000 and -2000 to take loose symbols out
      // of the way and put them back.
      ChemDrawControlConst11.Point position = objectPosition;
      position.Y += verticalDiff;
      return position;
    }

    /// <summary>
    /// Date: 15th April 2013
    /// </summary>
    /// <param name="tr"></param>
    /// <param name="chemDrawCtl"></param>
    internal static void GenerateReactionLabels(TableRow tr, AxChemDrawControlConst11.AxChemDrawCtl chemDrawCtl)
    {
      // Collects the section's table fields that have a reaction-label listener, then shows the
      // label for each of them, passing the full list every time.
      List<IField> labelFields = new List<IField>();
      ReactionLabellerAddin reactionLabeller = null;
      foreach (IField field in tr.SectionCell.Section.SectionConfiguration.Fields)
      {
        if (field.Tag is TableField)
        {
          reactionLabeller = ReactionLabelImplementation(field);
          if (reactionLabeller != null)
          {
            labelFields.Add(field);
          }
        }
      }
      if (labelFields.Count > 0)
      {
        foreach (IField field in labelFields)
        {
          ReactionLabelUtils.DisplayLabel(tr.SectionCell, field, labelFields, chemDrawCtl, (ChemicalStructureControl)null, true);
        }
      }
    }

    /// <summary>
    /// Date: 17th April 2013
    /// </summary>
    /// <param name="tableField"></param>
    /// <returns></returns>
    internal static ReactionLabellerAddin ReactionLabelImplementation(IField tableField)
    {
      // Returns null for a null field, or the first listener Tag that is a ReactionLabellerAddin;
      // otherwise null.
      ReactionLabellerAddin reactionLabeller = null;
      if (tableField == null)
      {
        return reactionLabeller;
      }

      for (int cnt = 0; cnt < tableField.FieldListeners.Count; cnt++)
      {
        if (tableField.FieldListeners[cnt].Tag is ReactionLabellerAddin)
        {
          return (ReactionLabellerAddin)tableField.FieldListeners[cnt].Tag;
        }
      }

      return reactionLabeller;
    }

    #endregion
  }
}
