using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

using UnityEngine;

using SmartLocalization;

public partial class CreditScreen
{
    /// <summary>
    /// Each &lt;page&gt; of the credits file is one page. A &lt;line key="..."/&gt; is localized, any
    /// other &lt;line&gt; is shown as written.
    /// </summary>
    void loadCredits()
    {
        TextAsset xmlFile = (TextAsset)Resources.Load( mCreditXMLPath );
        XDocument doc = XDocument.Load( new MemoryStream( xmlFile.bytes ) );

        mCreditsScreen.Clear();
        foreach( XElement page in doc.Root.Elements( "page" ) )
        {
            List<string> lines = new List<string>();
            foreach( XElement line in page.Elements( "line" ) )
            {
                XAttribute key = line.Attribute( "key" );
                lines.Add( key != null ? LanguageManager.Instance.GetTextValue( key.Value ) : line.Value );
            }
            mCreditsScreen.Add( lines );
        }

        mMaxPage = mCreditsScreen.Count;
    }
}
