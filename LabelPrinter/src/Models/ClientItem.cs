/*
 * Holds one client as a bindable row. Each setter goes through SetProperty, so listeners hear of a
 * change only when the new value differs from the stored one. The Display attributes give each
 * column its caption and its order.
 */
using System.ComponentModel.DataAnnotations;
using Prism.Mvvm;

namespace LabelPrinter.Models
{
    /// <summary>
    /// Editable client row; the Display names are the grid's column captions, the same as the CSV
    /// headers, and Id stays hidden.
    /// </summary>
    public class ClientItem : BindableBase
    {
        /// <summary>
        /// Backing fields; the full constructor writes them directly, so building a row raises no
        /// change notifications.
        /// </summary>
        private int _id;
        private string _firstName;
        private string _lastName;
        private string _department;
        private string _title;
        private string _floor;
        private string _role;
        private string _deviceName;
        private string _note1;
        private string _note2;

        /// <summary>
        /// Leaves every field at its default: Id is 0 and all strings are null.
        /// </summary>
        public ClientItem()
        {
        }

        /// <summary>
        /// The ten values come in the same order as the Display Order numbers, from Id at -1
        /// through Note2 at 8.
        /// </summary>
        public ClientItem(int id, string firstName, string lastName, string department, string title,
            string floor, string role, string deviceName, string note1, string note2)
        {
            _id = id;
            _firstName = firstName;
            _lastName = lastName;
            _department = department;
            _title = title;
            _floor = floor;
            _role = role;
            _deviceName = deviceName;
            _note1 = note1;
            _note2 = note2;
        }

        /// <summary>
        /// Order -1 sorts Id ahead of every named column, and it gets no Name to use as a caption.
        /// </summary>
        [Display(Order = -1)]
        public int Id
        {
            get => _id;
            set => SetProperty(ref _id, value);
        }

        [Display(Name = "Jméno", Order = 0)]
        public string FirstName
        {
            get => _firstName;
            set => SetProperty(ref _firstName, value);
        }

        [Display(Name = "Příjmení", Order = 1)]
        public string LastName
        {
            get => _lastName;
            set => SetProperty(ref _lastName, value);
        }

        [Display(Name = "Oddělení", Order = 2)]
        public string Department
        {
            get => _department;
            set => SetProperty(ref _department, value);
        }

        [Display(Name = "Titul", Order = 3)]
        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        [Display(Name = "Poschodí", Order = 4)]
        public string Floor
        {
            get => _floor;
            set => SetProperty(ref _floor, value);
        }

        [Display(Name = "Role", Order = 5)]
        public string Role
        {
            get => _role;
            set => SetProperty(ref _role, value);
        }

        [Display(Name = "Název zařízení", Order = 6)]
        public string DeviceName
        {
            get => _deviceName;
            set => SetProperty(ref _deviceName, value);
        }

        [Display(Name = "Poznámka 1", Order = 7)]
        public string Note1
        {
            get => _note1;
            set => SetProperty(ref _note1, value);
        }

        [Display(Name = "Poznámka 2", Order = 8)]
        public string Note2
        {
            get => _note2;
            set => SetProperty(ref _note2, value);
        }
    }
}
