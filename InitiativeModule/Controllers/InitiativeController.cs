/*
 * Connects one Initiative to an IInitiativeView so the view can fill itself from the model. The
 * constructor registers the controller with the view, and the view then calls the internal Load
 * methods to push maintenance-object names and economic totals into itself.
 * HandleTranslationsAndCustomizations passes the view, cast to InitiativeForm, to
 * FormDifferenceHandler once for each field setting of the "INITIATIVE" category.
 * ResetCurrentInitiativeToOriginalInitiative reloads the stored initiative by Id and swaps
 * CurrentInitiative for the result of copying properties from it.
 */
using System.Collections.Generic;
using InitiativeModule.Interface;
using InitiativeModule.Localization;
using InitiativeModule.Models;
using InitiativeModule.Views;

namespace InitiativeModule.Controllers
{
    public class InitiativeController
    {
        private readonly IInitiativeView initiativeView;

        public Initiative CurrentInitiative { get; set; }
        public Initiative OriginalInitiative { get; set; }

        /// <summary>
        /// Reads the settings again each time the property is used; nothing is cached in the
        /// controller.
        /// </summary>
        private static List<FieldInfo> FieldInfos
        {
            get { return FieldInfo.GetFieldInfosForCategory("INITIATIVE"); }
        }


        public InitiativeController(IInitiativeView view, Initiative initiative)
        {
            initiativeView = view;
            CurrentInitiative = initiative;
            // Called after both fields are assigned, so the view can call back into the controller
            // straight away and find CurrentInitiative already set.
            initiativeView.SetController(this);
        }

        internal void LoadMaintenanceObjectInfo()
        {
            // Without a maintenance object, the property and building names in the view are left
            // as they are.
            if (CurrentInitiative.MaintenanceObject == null)
            {
                return;
            }
            // Types other than Property and Building match no case and set no names.
            switch (CurrentInitiative.MaintenanceObject.Type)
            {
                case MaintenanceObjectType.Property:
                    initiativeView.PropertyName = CurrentInitiative.MaintenanceObject.Name;
                    break;
                case MaintenanceObjectType.Building:
                    // A building's parent is shown as the property and the building itself as the
                    // building; a property supplies only the property name.
                    initiativeView.PropertyName = CurrentInitiative.MaintenanceObject.Parent.Name;
                    initiativeView.BuildingName = CurrentInitiative.MaintenanceObject.Name;
                    break;
            }
        }

        internal void LoadEconomicFields()
        {
            // Copies the six economic values one way, from model to view; nothing here writes view
            // edits back.
            initiativeView.PrognosisThisYearForRelatedProcurements = CurrentInitiative.PrognosisThisYearForRelatedProcurements;
            initiativeView.InvoicedSumThisYear = CurrentInitiative.InvoicedSumThisYear;
            initiativeView.TotalInvoicedSum = CurrentInitiative.TotalInvoicedSum;
            initiativeView.TotalPrognosisForRelatedProcurements = CurrentInitiative.TotalPrognosisForRelatedProcurements;
            initiativeView.TotalRequestedAmount = CurrentInitiative.TotalRequestedAmount;
            initiativeView.TotalContractedSum = CurrentInitiative.TotalContractedSum;
        }

        internal void LoadLogEntries()
        {
            CurrentInitiative.LoadLogEntries();
        }

        internal void HandleTranslationsAndCustomizations()
        {
            // Each field setting is handled on its own, so one setting's lookup failing to find a
            // control does not affect the others.
            foreach (FieldInfo fieldInfo in FieldInfos)
            {
                FormDifferenceHandler.ChangeControl(initiativeView as InitiativeForm, fieldInfo);
            }
        }

        internal void ResetCurrentInitiativeToOriginalInitiative()
        {
            // The stored copy is found by the current Id; the object returned by
            // CopyObjectProperties becomes the new CurrentInitiative.
            var originalInitiative = Initiative.GetInitiativeForId(CurrentInitiative.Id);
            CurrentInitiative = originalInitiative.CopyObjectProperties(CurrentInitiative);
        }
    }
}
