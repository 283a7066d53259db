/*
 * Holds the display text and image-list index for one ImageComboBox entry. The constructors chain:
 * no arguments gives empty text, and text alone gives index -1, which ImageComboBox draws as text
 * with no icon. ToString returns the text, so plain drawing and the fallback path still show it.
 */
using System.Windows.Forms;

namespace Bratetor.Widgets
{
    #region ObjectComboBoxItem

    /// <summary>
    /// Classe ITEM
    /// </summary>
    class ComboBoxOfImagesItem
    {
        #region membres privés
        private string _text;
        /// <summary>
        /// -1 means no icon; any other value must be a valid index into the combo box's ImageList,
        /// since it is passed to ImageList.Draw.
        /// </summary>
        private int _imageIndex;
        #endregion

        #region accesseurs/mutateurs
        /// <summary>
        /// Définit une propriété appelée Text qui va être le texte qui sera visible par l'utilistateur dans la combobox
        /// </summary>
        public string Text
        {
            set { _text = value; }
            get { return _text; }
        }
        /// <summary>
        /// permet de définir une propriété qui sera l'index ou l'on pourra trouvé l'icone dans la image list
        /// </summary>
        public int ImageIndex
        {
            set { _imageIndex = value; }
            get { return _imageIndex; }
        }
        #endregion

        #region constructeur

        /// <summary>
        /// Initialise la valeur Text avec une chaine vide
        /// </summary>
        public ComboBoxOfImagesItem()
            : this("")
        {

        }

        /// <summary>
        /// Initialise la valeur de Text avec la chaine passée en paramétre
        /// Initialise la valeur de imageIndex à -1
        /// </summary>
        /// <param name="text"></param>
        public ComboBoxOfImagesItem(string text)
            : this(text, -1)
        {

        }

        /// <summary>
        /// Initialise la valeur de Text avec la chaine passée en paramétre
        /// Initialise la valeur de imageIndex avec l'entier passé en paramétre
        /// </summary>
        /// <param name="text"></param>
        public ComboBoxOfImagesItem(string text, int imageIndex)
        {
            // No checks are made, so a null text or an out-of-range index is stored as given.
            this._text = text;
            this._imageIndex = imageIndex;
        }
        #endregion

        #region méthodes publiques

        /// <summary>
        /// surction toString qui retourne la valeur de _text
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // This is what ImageComboBox draws when it cannot use the item's icon.
            return _text;
        }

        #endregion
    }
    #endregion
}
