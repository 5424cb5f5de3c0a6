/*
 * Checks the game's extension helpers without loading a scene: string tests, hashes and encodings,
 * natural string order, list removal and shuffling, walking and copying transform trees, and JSON
 * conversion. Expected values come from .NET's own MD5, DES, Convert and Encoding calls wherever
 * the helper should match them, so a mismatch points at the helper rather than at a hand-typed
 * constant.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Xunit;

public class LibraryTests : World
{
    [Fact]
    public void StringUtilsGiveTheStandardValues()
    {
        // With true, control characters such as U+001F fail; without it a tab still passes, but a
        // char above 127 such as é does not.
        Assert.True( "plain ~".IsASCII( true ) );
        Assert.False( "unit\u001f".IsASCII( true ) );
        Assert.True( "tab\t".IsASCII() );
        Assert.False( "café".IsASCII() );
        Assert.Equal( "900150983cd24fb0d6963f7d28e17f72", "abc".md5String() );
        // md5 hashes the UTF-8 bytes, so é counts as two bytes and must match MD5 over
        // Encoding.UTF8.
        Assert.Equal( MD5.HashData( Encoding.UTF8.GetBytes( "café" ) ), "café".md5() );
        Assert.Equal( "ungWv48Bz+pBQUDeXa4iI7ADYaOWF3qctBD/YfIAFa0=", "abc".toSHA256_Base64() );
        // toBase64 encodes the long's eight BitConverter bytes, so the text follows the machine's
        // byte order.
        Assert.Equal( Convert.ToBase64String( BitConverter.GetBytes( 258L ) ), 258L.toBase64() );

        DES des = DES.Create();
        des.Key = Encoding.ASCII.GetBytes( "8bytekey" );
        // The expected text is ECB encryption with PKCS7 padding under the same key, so the
        // helper's output must not depend on the IV it is given.
        Assert.Equal( Convert.ToBase64String( des.EncryptEcb( Encoding.UTF8.GetBytes( "secret text" ), PaddingMode.PKCS7 ) ),
            "secret text".toDESEncrypt_Base64( "8bytekey", new byte[8] ) );

        // byteArrayFromString gives UTF-16 little-endian bytes, two per char, and
        // stringFromByteArray reads them back the same way.
        Assert.Equal( Encoding.Unicode.GetBytes( "hé" ), "hé".byteArrayFromString() );
        Assert.Equal( "hé", Encoding.Unicode.GetBytes( "hé" ).stringFromByteArray() );
        // The parent drops the last path segment and the query but keeps the trailing slash.
        Assert.Equal( "http://host/a/b/", new Uri( "http://host/a/b/c.txt?x=1" ).getParentUriString() );
    }

    [Fact]
    public void AlphaNumericCompareTakesDigitRunsAsNumbers()
    {
        // Digit runs compare by value, so 2 sorts before 10 although '1' < '2' as characters.
        Assert.True( "file2".alphaNumericCompare( "file10" ) < 0 );
        Assert.True( "file10".alphaNumericCompare( "file9" ) > 0 );
        Assert.True( "abc".alphaNumericCompare( "abd" ) < 0 );
        // Equal up to the shorter string's end, the shorter sorts first.
        Assert.True( "a1".alphaNumericCompare( "a1b" ) < 0 );
        Assert.Equal( 0, "x10y".alphaNumericCompare( "x10y" ) );
        // Comparing with null gives 0 rather than an order.
        Assert.Equal( 0, "x".alphaNumericCompare( null ) );
    }

    [Fact]
    public void FastRemoveSwapsInTheLastAndShuffleKeepsTheItems()
    {
        var list = new List<string> { "a", "b", "c", "d" };
        Assert.True( list.FastRemove( "b" ) );
        Assert.False( list.FastRemove( "z" ) );
        // The last item fills the removed slot: removing b from a,b,c,d moves d into index 1,
        // giving a,d,c without shifting c.
        Assert.Equal( new[] { "a", "d", "c" }, list );
        IList items = new ArrayList { 1, 2, 3 };
        // The object cast removes by value while a plain int removes by index: 1,2,3 loses value 1
        // to become 3,2, index 0 then goes to leave 2, and index 5 is out of range so gives false.
        Assert.True( items.FastRemove( (object)1 ) );
        Assert.False( items.FastRemove( 5 ) );
        Assert.True( items.FastRemove( 0 ) );
        Assert.Equal( new object[] { 2 }, items.Cast<object>() );

        // Fixing the seed keeps the NotEqual checks below from turning on chance.
        UnityEngine.Random.InitState( 1 );
        var numbers = Enumerable.Range( 0, 20 ).ToList();
        numbers.Shuffle();
        Assert.NotEqual( Enumerable.Range( 0, 20 ), numbers );
        Assert.Equal( Enumerable.Range( 0, 20 ), numbers.OrderBy( n => n ) );
        IList boxed = new ArrayList( Enumerable.Range( 0, 20 ).ToArray() );
        boxed.Shuffle();
        Assert.Equal( Enumerable.Range( 0, 20 ), boxed.Cast<int>().OrderBy( n => n ) );
        Assert.NotEqual( Enumerable.Range( 0, 20 ), boxed.Cast<int>() );
    }

    /// <summary>
    /// SetParent with false keeps the new node's local values as given; sprite false leaves out the
    /// tk2dSprite, so GetAllChilds can be seen skipping that node.
    /// </summary>
    static Transform node( string name, Transform parent, bool sprite = true )
    {
        GameObject go = new GameObject( name );
        go.transform.SetParent( parent, false );
        if( sprite )
            go.AddComponent<tk2dSprite>();
        return go.transform;
    }

    [Fact]
    public void PrefabHelperWalksTreesInOrder()
    {
        Transform a = node( "a", null ), b = node( "b", null );
        Transform ax = node( "x", a ), axy = node( "y", ax ), bx = node( "x", b ), bxy = node( "y", bx );
        bx.localPosition = new Vector3( 1, 2, 0 );
        bxy.localScale = new Vector3( 3, 3, 3 );
        bxy.localRotation = Quaternion.Euler( 0, 0, 90 );
        bxy.gameObject.SetActive( false );
        // Nodes are matched by their place in the two trees, so b's x and y hand their transform
        // and active flag to a's x and y.
        a.CopyState( b, (uint)(PrefabHelper.CopyMode.TRANSFORM | PrefabHelper.CopyMode.ACTIVE) );
        Assert.Equal( bx.localPosition, ax.localPosition );
        Assert.Equal( bxy.localScale, axy.localScale );
        Assert.Equal( bxy.localRotation, axy.localRotation );
        Assert.False( axy.gameObject.activeSelf );

        // A tree of another shape is left as it is.
        node( "z", b );
        // bx is zeroed so an ax still at 1,2,0 shows the copy was skipped.
        bx.localPosition = Vector3.zero;
        a.CopyState( b );
        Assert.Equal( new Vector3( 1, 2, 0 ), ax.localPosition );

        node( "w", ax, false );
        node( "v", ax.Find( "w" ) );
        // The walk is depth first with the root included; w has no sprite and is left out, yet its
        // child v is still reached.
        Assert.Equal( new[] { "a", "x", "y", "v" }, a.GetAllChilds<tk2dSprite>().Select( s => s.name ) );
        Assert.Equal( 4, a.gameObject.GetAllChilds<tk2dSprite>().Length );
    }

    [Fact]
    public void JsonExtensionsRoundTripAndRefuseTheOtherKind()
    {
        var table = new Hashtable { ["n"] = 1.5, ["list"] = new ArrayList { "x", true }, ["inner"] = new Hashtable { ["k"] = "v" } };
        Hashtable back = table.toJson().hashtableFromJson();
        // The parsed number may come back as another numeric type, hence the conversion before
        // comparing.
        Assert.Equal( 1.5, Convert.ToDouble( back["n"] ) );
        Assert.Equal( new object[] { "x", true }, ((ArrayList)back["list"]).Cast<object>() );
        Assert.Equal( "v", ((Hashtable)back["inner"])["k"] );
        Assert.Equal( new object[] { "x", true }, new ArrayList { "x", true }.toJson().arrayListFromJson().Cast<object>() );
        Assert.Equal( "b", new Dictionary<string, string> { ["a"] = "b" }.toJson().hashtableFromJson()["a"] );
        // A top-level kind other than the one asked for, or text that is not JSON, gives null
        // instead of throwing.
        Assert.Null( "[1]".hashtableFromJson() );
        Assert.Null( "{}".arrayListFromJson() );
        Assert.Null( "not json".hashtableFromJson() );
    }
}
