/*
 * Builds, for one form type string, a record holding the form's title and a width, height and
 * default button, all taken from hard-coded tables chosen by the running SBO major version. The
 * constructor stores the form type and reads the title through B1FormInfo. It then switches on
 * SboVersion.Major to call one of four table methods. Each table first gives sales and purchase
 * document forms a shared base size with small per-type adjustments, then matches other form types
 * one by one. Any value a table does not set keeps its default: 0 for Width and Height, null for
 * DefaultButton.
 */
using SBO.Enviroment;
using SBO.UI;

namespace SBO.Businesslogic.FormInfo
{
  /// <summary>
  /// Values are fixed once the constructor returns, because Width, Height and DefaultButton have
  /// private setters and only the table methods called from the constructor assign them.
  /// </summary>
  public class TypeAndDescription
  {
    /// <summary>
    /// Form title as read from B1FormInfo, or an empty string when that lookup throws.
    /// </summary>
    private readonly string _description;
    /// <summary>
    /// The constructor argument kept unchanged, so callers can read back which form type this
    /// record was built for.
    /// </summary>
    private readonly string _formType;

    /// <summary>
    /// Sets the form type first, then the description, then the layout values. No table method
    /// reads the description, so the title lookup and the version dispatch are independent of each
    /// other. Example: form type "150" under any 2007 version ends with Width 555 and Height 453,
    /// and DefaultButton null.
    /// </summary>
    public TypeAndDescription(string formType)
    {
      _formType = formType;
      try
      {
        // A new B1FormInfo is created for each instance, and its Title is read only once here.
        _description = new B1FormInfo(formType).Title;
      }
      catch
      {
        // The bare catch swallows any exception from the title lookup. Construction therefore
        // never fails because of it; only Description falls back to empty.
        _description = string.Empty;
      }

      // Exactly one table method runs per instance, picked by the major version alone. Minor
      // differences inside a group, such as Sbo881 and Sbo882, get the same table.
      switch (SboVersion.Major)
      {
        case SboVersionMajor.Sbo2005ASp1:
        case SboVersionMajor.Sbo2005B:
          {
            TypeAndDescriptionForSbo2005(formType);
            break;
          }
        case SboVersionMajor.Sbo2007A:
        case SboVersionMajor.Sbo2007B:
        case SboVersionMajor.Sbo2007ASp1:
          {
            TypeAndDescriptionFor2007(formType);
            break;
          }
        case SboVersionMajor.Sbo88:
        case SboVersionMajor.Sbo881:
        case SboVersionMajor.Sbo882:
          {
            TypeAndDescriptionFor88(formType);
            break;
          }
        // Every major version not named above lands here, including any value added to
        // SboVersionMajor later, so the Future table is the fallback.
        default:
          {
            TypeAndDescriptionForFuture(formType);
            break;
          }
      }
    }

    /// <summary>
    /// Read-only accessor for the stored form type.
    /// </summary>
    public string FormType
    {
      get { return _formType; }
    }

    /// <summary>
    /// Title text from B1FormInfo, or empty when that lookup failed.
    /// </summary>
    public string Description
    {
      get { return _description; }
    }

    /// <summary>
    /// Form width in the units used by the tables. It is 0 for any form type the chosen table does
    /// not size.
    /// </summary>
    public int Width { get; private set; }

    /// <summary>
    /// Form height. It is 0 when unsized, and for document forms it is the base height plus or
    /// minus an adjustment.
    /// </summary>
    public int Height { get; private set; }

    /// <summary>
    /// Item id string such as "2" or "52", set only for the few form types listed with one.
    /// Otherwise null.
    /// </summary>
    public string DefaultButton { get; private set; }

    /// <summary>
    /// Table for the 2005 versions. Document forms all get 590 by 472 with no per-type adjustment,
    /// and only a few other form types are listed.
    /// </summary>
    private void TypeAndDescriptionForSbo2005(string formType)
    {
      #region Document forms
      // ==========> DOCUMENT FORMS <============
      if (IsFormTypePurchaseDocument(formType) || IsFormTypeSalesDocument(formType))
      {
        // Any form type that SBO.ID.FormType classifies as a purchase or sales document takes this
        // size, whatever its code.
        Width = 590;
        Height = 472;
      }
      #endregion
      else
      {
        // This else pairs with the document check above. The region directives between them only
        // fold the editor view and do not split the if/else.
        switch (formType)
        {
          case "150":
            {
              Width = 675;
              Height = 452;
              break;
            }
          // Only the default button is set here, so Width and Height for "60100" stay 0 under
          // 2005.
          case "60100":
            {
              DefaultButton = "2";
              break;
            }
          case "152":
            {
              Width = 650;
              Height = 355;
              break;
            }
          case "392":
            {
              Width = 825;
              Height = 425;
              break;
            }
          case "60110":
            {
              DefaultButton = "9";
              break;
            }
          case "60150":
            {
              DefaultButton = "3";
              break;
            }
          case "60126":
            {
              DefaultButton = "52";
              break;
            }
          // "60101" through "60104" share default button "3" and set no size.
          case "60101":
            {
              DefaultButton = "3";
              break;
            }
          case "60102":
            {
              DefaultButton = "3";
              break;
            }
          case "60103":
            {
              DefaultButton = "3";
              break;
            }
          case "60104":
            {
              DefaultButton = "3";
              break;
            }
        } // switch
      } // else            
    }
    
    /// <summary>
    /// Table for the 2007 versions. Document forms start at 580 by 475, and the inner switch then
    /// nudges the height for a few listed codes. Any other document code keeps the base size.
    /// </summary>
    private void TypeAndDescriptionFor2007(string formType)
    {
      #region Document forms
      if (IsFormTypePurchaseDocument(formType) || IsFormTypeSalesDocument(formType))
      {
        Width = 580;
        Height = 475;

        // Runs only for forms already classed as documents. A code listed here that is not classed
        // as a document gets neither this adjustment nor an entry in the else branch, so it stays
        // unsized.
        switch (formType)
        {
          case "65300":
          case "65308":
          case "65301":
          case "65309":
            {
              // Example: "65300" gives 475 - 10 = 465 in height, with width still 580.
              Height -= 10;
              break;
            }
          case "60090":
          case "133":
          case "179":
          case "141":
          case "181":
            {
              // Example: "133" gives 475 + 15 = 490 in height.
              Height += 15;
              break;
            }
        }
      }
      #endregion
      else
      {
        // Non-document forms. Each listed case sets both dimensions, except the cases that set
        // only DefaultButton.
        switch (formType)
        {
          case "60014":
            {
              Width = 551;
              Height = 363;
              break;
            }
          case "992":
            {
              Width = 571;
              Height = 420;
              break;
            }
          case "134":
            {
              Width = 624;
              Height = 436;
              break;
            }
          case "976":
            {
              Width = 562;
              Height = 369;
              break;
            }
          case "150":
            {
              Width = 555;
              Height = 453;
              break;
            }
          case "720":
            {
              Width = 521;
              Height = 363;
              break;
            }
          case "721":
            {
              Width = 518;
              Height = 363;
              break;
            }
          case "155":
            {
              Width = 491;
              Height = 325;
              break;
            }
          case "96":
            {
              Width = 437;
              Height = 415;
              break;
            }
          case "85":
            {
              Width = 593;
              Height = 426;
              break;
            }
          case "20":
            {
              Width = 404;
              Height = 313;
              break;
            }
          case "40":
            {
              Width = 405;
              Height = 314;
              break;
            }
          case "40014":
            {
              Width = 411;
              Height = 347;
              break;
            }
          case "993":
            {
              Width = 395;
              Height = 350;
              break;
            }
          case "70001":
            {
              Width = 528;
              Height = 479;
              break;
            }
          case "640":
            {
              Width = 407;
              Height = 286;
              break;
            }
          case "668":
            {
              Width = 522;
              Height = 347;
              break;
            }
          case "958":
            {
              Width = 440;
              Height = 347;
              break;
            }
          case "940":
            {
              Width = 585;
              Height = 395;
              break;
            }
          case "170":
            {
              Width = 609;
              Height = 462;
              break;
            }
          case "426":
            {
              Width = 608;
              Height = 461;
              break;
            }
          case "504":
            {
              Width = 602;
              Height = 386;
              break;
            }
          case "606":
            {
              Width = 589;
              Height = 416;
              break;
            }
          case "612":
            {
              Width = 594;
              Height = 332;
              break;
            }
          case "614":
            {
              Width = 562;
              Height = 331;
              break;
            }
          case "850":
            {
              Width = 413;
              Height = 296;
              break;
            }
          case "385":
            {
              Width = 616;
              Height = 350;
              break;
            }
          case "841":
            {
              Width = 655;
              Height = 373;
              break;
            }
          case "10000000":
            {
              Width = 508;
              Height = 176;
              break;
            }
          case "655":
            {
              Width = 578;
              Height = 349;
              break;
            }
          case "672":
            {
              Width = 566;
              Height = 344;
              break;
            }
          case "65211":
            {
              Width = 609;
              Height = 428;
              break;
            }
          case "65214":
            {
              Width = 518;
              Height = 365;
              break;
            }
          case "65213":
            {
              Width = 518;
              Height = 364;
              break;
            }
          // As in the 2005 table, "60100" here sets only the button and leaves the size at 0.
          case "60100":
            {
              DefaultButton = "2";
              break;
            }
          case "152":
            {
              Width = 650;
              Height = 355;
              break;
            }
          case "392":
            {
              Width = 825;
              Height = 425;
              break;
            }
          case "60110":
            {
              DefaultButton = "9";
              break;
            }
          case "60150":
            {
              DefaultButton = "3";
              break;
            }
          case "60126":
            {
              DefaultButton = "52";
              break;
            }
          // Same default button as "60102" through "60104"; the assignment is just split across
          // two lines.
          case "60101":
            {
              DefaultButton =
                  "3";
              break;
            }
          case "60102":
            {
              DefaultButton = "3";
              break;
            }
          case "60103":
            {
              DefaultButton = "3";
              break;
            }
          case "60104":
            {
              DefaultButton = "3";
              break;
            }
        }
      }
    }

    /// <summary>
    /// Table shared by Sbo88, Sbo881 and Sbo882. The base document size is 600 by 580, and the same
    /// two groups of codes are adjusted by 15 in either direction, instead of the +15 and -10 of
    /// the 2007 table.
    /// </summary>
    private void TypeAndDescriptionFor88(string formType)
    {
      #region Document forms
      if (IsFormTypePurchaseDocument(formType) || IsFormTypeSalesDocument(formType))
      {
        Width = 600;
        Height = 580;

        switch (formType)
        {
          // Example: "133" gives 580 + 15 = 595.
          case "133":
          case "60090":
          case "179":
          case "181":
          case "141":
            {
              Height += 15;
              break;
            }
          // Example: "65308" gives 580 - 15 = 565.
          case "65300":
          case "65308":
          case "65301":
          case "65309":
            {
              Height -= 15;
              break;
            }

        }
      }
      #endregion
      else
      {
        // Compared with the 2007 table, this switch adds codes such as "651", "81", "390",
        // "60120", "320" and "65201". Several codes also get new sizes.
        switch (formType)
        {
          case "60014":
            {
              Width = 551;
              Height = 363;
              break;
            }
          case "992":
            {
              Width = 571;
              Height = 420;
              break;
            }
          case "134":
            {
              Width = 630;
              Height = 540;
              break;
            }
          case "651":
            {
              Width = 552;
              Height = 580;
              break;
            }
          case "976":
            {
              Width = 562;
              Height = 369;
              break;
            }
          case "150":
            {
              Width = 620;
              Height = 535;
              break;
            }
          // Stacked labels share one size, so "720" and "721" are both 518 by 430 here, where the
          // 2007 table gave them different widths.
          case "720":
          case "721":
            {
              Width = 518;
              Height = 430;
              break;
            }
          case "155":
            {
              Width = 491;
              Height = 325;
              break;
            }
          case "96":
            {
              Width = 437;
              Height = 415;
              break;
            }
          case "85":
            {
              Width = 593;
              Height = 426;
              break;
            }
          case "81":
            {
              Width = 710;
              Height = 470;
              break;
            }
          case "20":
          case "40":
            {
              Width = 440;
              Height = 313;
              break;
            }
          case "40014":
            {
              Width = 411;
              Height = 347;
              break;
            }
          case "993":
            {
              Width = 395;
              Height = 350;
              break;
            }
          case "70001":
            {
              Width = 528;
              Height = 479;
              break;
            }
          case "640":
            {
              Width = 407;
              Height = 286;
              break;
            }
          case "668":
            {
              Width = 522;
              Height = 347;
              break;
            }
          case "958":
            {
              Width = 440;
              Height = 347;
              break;
            }
          case "940":
            {
              Width = 585;
              Height = 395;
              break;
            }
          case "170":
            {
              Width = 609;
              Height = 520;
              break;
            }
          case "426":
            {
              Width = 609;
              Height = 520;
              break;
            }
          case "504":
            {
              Width = 602;
              Height = 386;
              break;
            }
          case "606":
            {
              Width = 589;
              Height = 435;
              break;
            }
          case "612":
            {
              Width = 594;
              Height = 332;
              break;
            }
          case "614":
            {
              Width = 562;
              Height = 331;
              break;
            }
          case "850":
            {
              Width = 413;
              Height = 296;
              break;
            }
          case "385":
            {
              Width = 616;
              Height = 350;
              break;
            }
          case "841":
            {
              Width = 655;
              Height = 373;
              break;
            }
          case "10000000":
            {
              Width = 508;
              Height = 176;
              break;
            }
          case "655":
            {
              Width = 578;
              Height = 349;
              break;
            }
          case "672":
            {
              Width = 566;
              Height = 344;
              break;
            }
          case "65211":
            {
              Width = 609;
              Height = 460;
              break;
            }
          case "65214":
          case "65213":
            {
              Width = 525;
              Height = 420;
              break;
            }
          // Unlike the 2005 and 2007 tables, this one sets both the default button and a size for
          // "60100", "60110", "60150" and "60126".
          case "60100":
            {
              DefaultButton = "2";
              Width = 580;
              Height = 550;
              break;
            }
          case "152":
            {
              Width = 650;
              Height = 355;
              break;
            }
          // "392" and "390" share 900 by 565.
          case "392":
          case "390":
            {
              Width = 900;
              Height = 565;
              break;
            }
          case "60110":
            {
              DefaultButton = "9";
              Width = 625;
              Height = 410;
              break;
            }
          case "60150":
            {
              DefaultButton = "3";
              Width = 575;
              Height = 425;
              break;
            }
          case "60126":
            {
              DefaultButton = "52";
              Width = 560;
              Height = 365;
              break;
            }
          case "60120":
            {
              Width = 475;
              Height = 310;
              break;
            }
          // "60101" through "60104" still set only the button, so their Width and Height stay 0.
          case "60101":
            {
              DefaultButton = "3";
              break;
            }
          case "60102":
            {
              DefaultButton = "3";
              break;
            }
          case "60103":
            {
              DefaultButton = "3";
              break;
            }
          case "60104":
            {
              DefaultButton = "3";
              break;
            }
          case "320":
            {
              Width = 620;
              Height = 390;
              break;
            }
          case "65201":
            {
              Width = 600;
              Height = 420;
              break;
            }
        }
      }
    }

    /// <summary>
    /// Fallback table for any major version not matched in the constructor. Its layout matches the
    /// 8.8 table, but with a taller document base of 600 by 590 and larger sizes for several forms.
    /// For example, "150" becomes 690 by 640 instead of 620 by 535.
    /// </summary>
    private void TypeAndDescriptionForFuture(string formType)
    {
      #region Document forms
      if (IsFormTypePurchaseDocument(formType) || IsFormTypeSalesDocument(formType))
      {
        Width = 600;
        Height = 590;

        // The same adjustments as the 8.8 table, applied to the taller base.
        switch (formType)
        {
          case "133":
          case "60090":
          case "179":
          case "181":
          case "141":
            {
              // Example: "181" gives 590 + 15 = 605.
              Height += 15;
              break;
            }
          case "65300":
          case "65308":
          case "65301":
          case "65309":
            {
              // Example: "65309" gives 590 - 15 = 575.
              Height -= 15;
              break;
            }

        }
      }
      #endregion
      else
      {
        // Non-document forms for the fallback table. Each case either sets a full size, a default
        // button, or both.
        switch (formType)
        {
          case "60014":
            {
              Width = 651;
              Height = 363;
              break;
            }
          case "992":
            {
              Width = 575;
              Height = 440;
              break;
            }
          case "134":
            {
              Width = 730;
              Height = 590;
              break;
            }
          case "651":
            {
              Width = 552;
              Height = 580;
              break;
            }
          case "976":
            {
              Width = 562;
              Height = 369;
              break;
            }
          case "150":
            {
              Width = 690;
              Height = 640;
              break;
            }
          case "720":
          case "721":
            {
              Width = 518;
              Height = 430;
              break;
            }
          case "155":
            {
              Width = 550;
              Height = 325;
              break;
            }
          case "96":
            {
              Width = 437;
              Height = 415;
              break;
            }
          case "85":
            {
              Width = 593;
              Height = 426;
              break;
            }
          case "81":
            {
              Width = 710;
              Height = 470;
              break;
            }
          case "20":
          case "40":
            {
              Width = 440;
              Height = 313;
              break;
            }
          case "40014":
            {
              Width = 411;
              Height = 347;
              break;
            }
          case "993":
            {
              Width = 395;
              Height = 350;
              break;
            }
          case "70001":
            {
              Width = 528;
              Height = 505;
              break;
            }
          case "640":
            {
              Width = 500;
              Height = 315;
              break;
            }
          case "668":
            {
              Width = 660;
              Height = 410;
              break;
            }
          case "958":
            {
              Width = 540;
              Height = 370;
              break;
            }
          // "1250000940" appears only in this table and shares the "940" size of 585 by 470. Under
          // other versions it stays unsized.
          case "940":
          case "1250000940":
            {
              Width = 585;
              Height = 470;
              break;
            }
          // "170" and "426" share one size here, where the 8.8 table lists them separately with
          // equal values.
          case "170":
          case "426":
            {
              Width = 609;
              Height = 530;
              break;
            }
          case "504":
            {
              Width = 650;
              Height = 530;
              break;
            }
          case "606":
            {
              Width = 589;
              Height = 435;
              break;
            }
          case "612":
            {
              Width = 594;
              Height = 332;
              break;
            }
          case "614":
            {
              Width = 562;
              Height = 331;
              break;
            }
          case "850":
            {
              Width = 413;
              Height = 296;
              break;
            }
          case "385":
            {
              Width = 616;
              Height = 350;
              break;
            }
          case "841":
            {
              Width = 655;
              Height = 373;
              break;
            }
          case "10000000":
            {
              Width = 508;
              Height = 176;
              break;
            }
          case "655":
            {
              Width = 578;
              Height = 349;
              break;
            }
          case "672":
            {
              Width = 566;
              Height = 344;
              break;
            }
          case "65211":
            {
              Width = 609;
              Height = 460;
              break;
            }
          // "65214" and "65213" are 10 taller than in the 8.8 table.
          case "65214":
          case "65213":
            {
              Width = 525;
              Height = 430;
              break;
            }
          case "60100":
            {
              DefaultButton = "2";
              Width = 580;
              Height = 550;
              break;
            }
          case "152":
            {
              Width = 650;
              Height = 355;
              break;
            }
          case "392":
          case "390":
            {
              Width = 900;
              Height = 565;
              break;
            }
          case "60110":
            {
              DefaultButton = "9";
              Width = 625;
              Height = 410;
              break;
            }
          case "60150":
            {
              DefaultButton = "3";
              Width = 575;
              Height = 425;
              break;
            }
          case "60126":
            {
              DefaultButton = "52";
              Width = 560;
              Height = 365;
              break;
            }
          case "60120":
            {
              Width = 475;
              Height = 310;
              break;
            }
          // As in every table, "60101" through "60104" get button "3" and no size.
          case "60101":
            {
              DefaultButton = "3";
              break;
            }
          case "60102":
            {
              DefaultButton = "3";
              break;
            }
          case "60103":
            {
              DefaultButton = "3";
              break;
            }
          case "60104":
            {
              DefaultButton = "3";
              break;
            }
          case "320":
            {
              Width = 620;
              Height = 390;
              break;
            }
          case "65201":
            {
              Width = 600;
              Height = 420;
              break;
            }
        }
      }
    }

    /// <summary>
    /// Public static wrapper over the combined classification in SBO.ID.FormType. The table methods
    /// call the separate purchase and sales checks below instead.
    /// </summary>
    public static bool IsFormTypeSalesOrPurchaseDocument(string formType)
    {
      return SBO.ID.FormType.IsSalesOrPurchaseDocument(formType);
    }

    /// <summary>
    /// Public static check that returns whatever SBO.ID.FormType.IsPurchaseDocument reports. Each
    /// table uses it together with the sales check to decide whether the document base size
    /// applies.
    /// </summary>
    public static bool IsFormTypePurchaseDocument(string formType)
    {
      return SBO.ID.FormType.IsPurchaseDocument(formType);
    }

    /// <summary>
    /// Public static check that returns whatever SBO.ID.FormType.IsSalesDocument reports. The
    /// tables evaluate it only when the purchase check above is false, because of the
    /// short-circuiting ||.
    /// </summary>
    public static bool IsFormTypeSalesDocument(string formType)
    {
      return SBO.ID.FormType.IsSalesDocument(formType);
    }
  }
}
