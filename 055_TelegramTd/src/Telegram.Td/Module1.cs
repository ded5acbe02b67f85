/*
 * Frees objects reached through small holder structs. Each method reads the first 32-bit field of
 * its std holder as an address and returns at once when that address is zero. For a non-zero
 * address it takes one of four routes. It may cast to a concrete td_api type, run a per-type
 * helper, then free with the unmanaged delete and a fixed per-type constant. It may cast and free
 * with no helper. It may hand the holder, reinterpreted as another std type, together with the
 * address to a cr/cs/ct helper. Or it may pass the address and 1 to a da helper. No state is kept
 * between calls, and the holder's own field is never written back.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Security;

internal partial class Module1
{
    /// <summary>
    /// Unmanaged extern that takes a pointer and a 32-bit unsigned constant. Wherever a method here
    /// calls it, it is the final step, after any helper has finished reading the object.
    /// SuppressUnmanagedCodeSecurity makes calls skip the runtime's code-access security stack
    /// walk.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void delete(void* p0, uint p1);

    /// <summary>
    /// One-argument overload of the same unmanaged routine: it takes only the pointer, with no
    /// constant. It carries the same attributes, so it also skips the security stack walk.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void delete(void* p0);

    /// <summary>
    /// Frees the inputInlineQueryResultVenue whose address is stored in holder t. The holder
    /// pointer t is dereferenced without a check, so it must itself be valid; only the address
    /// stored inside it is tested.
    /// </summary>
    internal static unsafe void bxl(std.jz* t)
    {
        td.td_api.inputInlineQueryResultVenue* x;
        // Reads the holder's first 4 bytes as an int. On a 64-bit process that int is widened to
        // IntPtr, so the stored address has to fit in 32 bits for the cast below to reach the
        // right object.
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        // A zero field means the holder is empty, and nothing is called. For example, a holder
        // whose first int is 0 leaves both dcl and delete untouched, so releasing an empty holder
        // is harmless.
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.inputInlineQueryResultVenue*)argp.ToPointer();
            // dcl runs while the object is still allocated, so it can still reach the object's
            // contents. Moving it after delete would make it read freed memory.
            dcl(x);
            // Freeing comes last, with 72 as the second argument. The constant is fixed per type
            // but not unique to it: the Contact variant below also passes 72, while Photo passes
            // 140.
            delete(x, 72u);
        }
    }

    /// <summary>
    /// Same helper-then-free route as bxl, for inputInlineQueryResultSticker. dcm runs first, then
    /// delete is called with 92.
    /// </summary>
    internal static unsafe void bxm(std.jy* t)
    {
        td.td_api.inputInlineQueryResultSticker* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.inputInlineQueryResultSticker*)argp.ToPointer();
            // Helper before free, for the same reason as in bxl: once delete returns, the Sticker
            // object can no longer be read.
            dcm(x);
            delete(x, 92u);
        }
    }

    /// <summary>
    /// Frees an inputInlineQueryResultPhoto: dcn first, then delete with 140. It reads the holder
    /// exactly as the other typed methods do.
    /// </summary>
    internal static unsafe void bxn(std.jx* t)
    {
        td.td_api.inputInlineQueryResultPhoto* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.inputInlineQueryResultPhoto*)argp.ToPointer();
            dcn(x);
            delete(x, 140u);
        }
    }

    /// <summary>
    /// Frees an inputInlineQueryResultLocation through dco and then delete with 100. An empty
    /// holder is skipped without calling either.
    /// </summary>
    internal static unsafe void bxo(std.jw* t)
    {
        td.td_api.inputInlineQueryResultLocation* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.inputInlineQueryResultLocation*)argp.ToPointer();
            dco(x);
            delete(x, 100u);
        }
    }

    /// <summary>
    /// Frees an inputInlineQueryResultGame: dcp, then delete with 56, the smallest constant among
    /// the input results here.
    /// </summary>
    internal static unsafe void bxp(std.jv* t)
    {
        td.td_api.inputInlineQueryResultGame* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.inputInlineQueryResultGame*)argp.ToPointer();
            dcp(x);
            delete(x, 56u);
        }
    }

    /// <summary>
    /// Frees an inputInlineQueryResultDocument through dcq. Its constant of 164 is the largest
    /// among the input inline results in this class.
    /// </summary>
    internal static unsafe void bxq(std.ju* t)
    {
        td.td_api.inputInlineQueryResultDocument* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.inputInlineQueryResultDocument*)argp.ToPointer();
            dcq(x);
            delete(x, 164u);
        }
    }

    /// <summary>
    /// Frees an inputInlineQueryResultContact: dcr, then delete with 72. The value matches the
    /// Venue method, so these constants cannot tell the types apart.
    /// </summary>
    internal static unsafe void bxr(std.jt* t)
    {
        td.td_api.inputInlineQueryResultContact* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.inputInlineQueryResultContact*)argp.ToPointer();
            dcr(x);
            delete(x, 72u);
        }
    }

    /// <summary>
    /// Frees an inputInlineQueryResultAudio: dcs runs first, then delete with 112.
    /// </summary>
    internal static unsafe void bxs(std.js* t)
    {
        td.td_api.inputInlineQueryResultAudio* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.inputInlineQueryResultAudio*)argp.ToPointer();
            dcs(x);
            delete(x, 112u);
        }
    }

    /// <summary>
    /// Frees an inputInlineQueryResultArticle: dct, then delete with 144.
    /// </summary>
    internal static unsafe void bxt(std.jr* t)
    {
        td.td_api.inputInlineQueryResultArticle* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.inputInlineQueryResultArticle*)argp.ToPointer();
            dct(x);
            delete(x, 144u);
        }
    }

    /// <summary>
    /// Frees an inputInlineQueryResultAnimatedMpeg4 through dcu, then delete with 120.
    /// </summary>
    internal static unsafe void bxu(std.jq* t)
    {
        td.td_api.inputInlineQueryResultAnimatedMpeg4* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.inputInlineQueryResultAnimatedMpeg4*)argp.ToPointer();
            dcu(x);
            delete(x, 120u);
        }
    }

    /// <summary>
    /// Frees an inputInlineQueryResultAnimatedGif through dcv. Its constant of 120 is the same as
    /// the Mpeg4 method just above, though each calls its own helper.
    /// </summary>
    internal static unsafe void bxv(std.jp* t)
    {
        td.td_api.inputInlineQueryResultAnimatedGif* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.inputInlineQueryResultAnimatedGif*)argp.ToPointer();
            dcv(x);
            delete(x, 120u);
        }
    }

    /// <summary>
    /// Neither casts nor frees here. The stored address goes to dam with a second argument of 1,
    /// and whatever release happens is left to dam.
    /// </summary>
    internal static unsafe void bxw(std.jn* t)
    {
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            // The address is narrowed back to int for dam, which matches the 32-bit read above; a
            // 64-bit address would not pass through intact.
            dam((int)argp, 1u);
        }
    }

    /// <summary>
    /// Forwards the holder itself, reinterpreted as std.aou, together with its stored address to
    /// crx. No td_api cast or delete happens in this method, so crx receives both the holder and
    /// its contents.
    /// </summary>
    internal static unsafe void bxx(std.jm* t)
    {
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            crx((std.aou*)t, (int)argp);
        }
    }

    /// <summary>
    /// Forwarding route for holder jl: reinterpreted as std.aov and handed with its address to cry.
    /// An empty holder never reaches cry.
    /// </summary>
    internal static unsafe void bxy(std.jl* t)
    {
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            cry((std.aov*)t, (int)argp);
        }
    }

    /// <summary>
    /// Frees an inputFileId directly with 8. No helper runs first, unlike the inline query result
    /// methods above.
    /// </summary>
    internal static unsafe void bxz(std.jk* t)
    {
        td.td_api.inputFileId* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.inputFileId*)argp.ToPointer();
            // x holds the same non-zero address as argp, so every non-empty holder reaches delete
            // here.
            if (x != null)
            {
                delete(x, 8u);
            }
        }
    }

    /// <summary>
    /// Forwards holder ji, as std.aow, with its address to crz.
    /// </summary>
    internal static unsafe void bya(std.ji* t)
    {
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            crz((std.aow*)t, (int)argp);
        }
    }

    /// <summary>
    /// Forwards holder jh, as std.aox, with its address to csa.
    /// </summary>
    internal static unsafe void byb(std.jh* t)
    {
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            csa((std.aox*)t, (int)argp);
        }
    }

    /// <summary>
    /// Forwards holder jg, as std.aoy, with its address to csb.
    /// </summary>
    internal static unsafe void byc(std.jg* t)
    {
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            csb((std.aoy*)t, (int)argp);
        }
    }

    /// <summary>
    /// Forwards holder jf, as std.aoz, with its address to csc.
    /// </summary>
    internal static unsafe void byd(std.jf* t)
    {
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            csc((std.aoz*)t, (int)argp);
        }
    }

    /// <summary>
    /// Frees an inlineQueryResultVoiceNote: dcw runs first, then delete with 56.
    /// </summary>
    internal static unsafe void bye(std.jb* t)
    {
        td.td_api.inlineQueryResultVoiceNote* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.inlineQueryResultVoiceNote*)argp.ToPointer();
            dcw(x);
            delete(x, 56u);
        }
    }

    /// <summary>
    /// Frees an inlineQueryResultVideo through dcx, then delete with 80.
    /// </summary>
    internal static unsafe void byf(std.ja* t)
    {
        td.td_api.inlineQueryResultVideo* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.inlineQueryResultVideo*)argp.ToPointer();
            dcx(x);
            delete(x, 80u);
        }
    }

    /// <summary>
    /// Forwards holder iz, reinterpreted as std.apa, with its address to csd. No free happens in
    /// this method.
    /// </summary>
    internal static unsafe void byg(std.iz* t)
    {
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            csd((std.apa*)t, (int)argp);
        }
    }

    /// <summary>
    /// Frees an inlineQueryResultPhoto: dcy first, then delete with 80, the same constant as Video
    /// and Document.
    /// </summary>
    internal static unsafe void byh(std.iy* t)
    {
        td.td_api.inlineQueryResultPhoto* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.inlineQueryResultPhoto*)argp.ToPointer();
            dcy(x);
            delete(x, 80u);
        }
    }

    /// <summary>
    /// Frees an inlineQueryResultDocument: dcz first, then delete with 80.
    /// </summary>
    internal static unsafe void byi(std.ix* t)
    {
        td.td_api.inlineQueryResultDocument* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.inlineQueryResultDocument*)argp.ToPointer();
            dcz(x);
            delete(x, 80u);
        }
    }

    /// <summary>
    /// Forwards holder iw, as std.apb, with its address to cse.
    /// </summary>
    internal static unsafe void byj(std.iw* t)
    {
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            cse((std.apb*)t, (int)argp);
        }
    }

    /// <summary>
    /// Frees an inlineQueryResultAnimation through dda, then delete with 56.
    /// </summary>
    internal static unsafe void byk(std.iv* t)
    {
        td.td_api.inlineQueryResultAnimation* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.inlineQueryResultAnimation*)argp.ToPointer();
            dda(x);
            delete(x, 56u);
        }
    }

    /// <summary>
    /// Forwards holder iu, as std.apc, with its address to csf.
    /// </summary>
    internal static unsafe void byl(std.iu* t)
    {
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            csf((std.apc*)t, (int)argp);
        }
    }

    /// <summary>
    /// Frees an inlineQueryResultVenue: ddb, then delete with 36. That is smaller than the input
    /// variant's 72.
    /// </summary>
    internal static unsafe void bym(std.it* t)
    {
        td.td_api.inlineQueryResultVenue* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.inlineQueryResultVenue*)argp.ToPointer();
            ddb(x);
            delete(x, 36u);
        }
    }

    /// <summary>
    /// Frees an inlineQueryResultLocation: ddc, then delete with 60.
    /// </summary>
    internal static unsafe void byn(std.ir* t)
    {
        td.td_api.inlineQueryResultLocation* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.inlineQueryResultLocation*)argp.ToPointer();
            ddc(x);
            delete(x, 60u);
        }
    }

    /// <summary>
    /// Frees an inlineQueryResultContact: ddd, then delete with 36, the same constant as the Venue
    /// result.
    /// </summary>
    internal static unsafe void byo(std.iq* t)
    {
        td.td_api.inlineQueryResultContact* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.inlineQueryResultContact*)argp.ToPointer();
            ddd(x);
            delete(x, 36u);
        }
    }

    /// <summary>
    /// Frees an inlineQueryResultArticle through dde, then delete with 108.
    /// </summary>
    internal static unsafe void byp(std.io* t)
    {
        td.td_api.inlineQueryResultArticle* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.inlineQueryResultArticle*)argp.ToPointer();
            dde(x);
            delete(x, 108u);
        }
    }

    /// <summary>
    /// Frees an inlineKeyboardButtonTypeBuy directly with 4. No helper is called before the free.
    /// </summary>
    internal static unsafe void byq(std.il* t)
    {
        td.td_api.inlineKeyboardButtonTypeBuy* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.inlineKeyboardButtonTypeBuy*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 4u);
            }
        }
    }

    /// <summary>
    /// Forwards holder ik, as std.apd, with its address to csg.
    /// </summary>
    internal static unsafe void byr(std.ik* t)
    {
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            csg((std.apd*)t, (int)argp);
        }
    }

    /// <summary>
    /// Frees an inlineKeyboardButtonTypeCallbackGame directly with 4, the same as the Buy variant.
    /// </summary>
    internal static unsafe void bys(std.ij* t)
    {
        td.td_api.inlineKeyboardButtonTypeCallbackGame* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.inlineKeyboardButtonTypeCallbackGame*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 4u);
            }
        }
    }

    /// <summary>
    /// Forwards holder ii, as std.ape, with its address to csh.
    /// </summary>
    internal static unsafe void byt(std.ii* t)
    {
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            csh((std.ape*)t, (int)argp);
        }
    }

    /// <summary>
    /// Forwards holder ih, as std.apf, with its address to csi.
    /// </summary>
    internal static unsafe void byu(std.ih* t)
    {
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            csi((std.apf*)t, (int)argp);
        }
    }

    /// <summary>
    /// First of a run of fileType methods; each checks its holder and frees the object directly
    /// with 4. Here the type is fileTypeSecretThumbnail.
    /// </summary>
    internal static unsafe void byv(std.hs* t)
    {
        td.td_api.fileTypeSecretThumbnail* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.fileTypeSecretThumbnail*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 4u);
            }
        }
    }

    /// <summary>
    /// Frees a fileTypeWallpaper directly with 4; an empty holder is skipped.
    /// </summary>
    internal static unsafe void byw(std.hr* t)
    {
        td.td_api.fileTypeWallpaper* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.fileTypeWallpaper*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 4u);
            }
        }
    }

    /// <summary>
    /// Frees a fileTypeVoiceNote directly with 4.
    /// </summary>
    internal static unsafe void byx(std.hq* t)
    {
        td.td_api.fileTypeVoiceNote* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.fileTypeVoiceNote*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 4u);
            }
        }
    }

    /// <summary>
    /// Frees a fileTypeVideoNote directly with 4.
    /// </summary>
    internal static unsafe void byy(std.hp* t)
    {
        td.td_api.fileTypeVideoNote* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.fileTypeVideoNote*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 4u);
            }
        }
    }

    /// <summary>
    /// Frees a fileTypeVideo directly with 4.
    /// </summary>
    internal static unsafe void byz(std.ho* t)
    {
        td.td_api.fileTypeVideo* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.fileTypeVideo*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 4u);
            }
        }
    }

    /// <summary>
    /// Frees a fileTypeUnknown directly with 4.
    /// </summary>
    internal static unsafe void bza(std.hn* t)
    {
        td.td_api.fileTypeUnknown* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.fileTypeUnknown*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 4u);
            }
        }
    }

    /// <summary>
    /// Frees a fileTypeThumbnail directly with 4.
    /// </summary>
    internal static unsafe void bzb(std.hm* t)
    {
        td.td_api.fileTypeThumbnail* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.fileTypeThumbnail*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 4u);
            }
        }
    }

    /// <summary>
    /// Frees a fileTypeSticker directly with 4.
    /// </summary>
    internal static unsafe void bzc(std.hl* t)
    {
        td.td_api.fileTypeSticker* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.fileTypeSticker*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 4u);
            }
        }
    }

    /// <summary>
    /// Frees a fileTypeSecret directly with 4.
    /// </summary>
    internal static unsafe void bzd(std.hk* t)
    {
        td.td_api.fileTypeSecret* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.fileTypeSecret*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 4u);
            }
        }
    }

    /// <summary>
    /// Frees a fileTypeProfilePhoto directly with 4.
    /// </summary>
    internal static unsafe void bze(std.hj* t)
    {
        td.td_api.fileTypeProfilePhoto* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.fileTypeProfilePhoto*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 4u);
            }
        }
    }

    /// <summary>
    /// Frees a fileTypePhoto directly with 4.
    /// </summary>
    internal static unsafe void bzf(std.hi* t)
    {
        td.td_api.fileTypePhoto* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.fileTypePhoto*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 4u);
            }
        }
    }

    /// <summary>
    /// Frees a fileTypeDocument directly with 4.
    /// </summary>
    internal static unsafe void bzg(std.hh* t)
    {
        td.td_api.fileTypeDocument* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.fileTypeDocument*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 4u);
            }
        }
    }

    /// <summary>
    /// Frees a fileTypeAudio directly with 4.
    /// </summary>
    internal static unsafe void bzh(std.hg* t)
    {
        td.td_api.fileTypeAudio* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.fileTypeAudio*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 4u);
            }
        }
    }

    /// <summary>
    /// Frees a fileTypeAnimation directly with 4.
    /// </summary>
    internal static unsafe void bzi(std.hf* t)
    {
        td.td_api.fileTypeAnimation* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.fileTypeAnimation*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 4u);
            }
        }
    }

    /// <summary>
    /// Frees a fileTypeNone directly with 4; this is the last method of the fileType run.
    /// </summary>
    internal static unsafe void bzj(std.he* t)
    {
        td.td_api.fileTypeNone* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.fileTypeNone*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 4u);
            }
        }
    }

    /// <summary>
    /// Forwards holder gy, as std.api, with its address to csj.
    /// </summary>
    internal static unsafe void bzk(std.gy* t)
    {
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            csj((std.api*)t, (int)argp);
        }
    }

    /// <summary>
    /// Forwards holder gx, as std.apj, with its address to csk.
    /// </summary>
    internal static unsafe void bzl(std.gx* t)
    {
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            csk((std.apj*)t, (int)argp);
        }
    }

    /// <summary>
    /// Forwards holder gw, as std.apk, with its address to csl.
    /// </summary>
    internal static unsafe void bzm(std.gw* t)
    {
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            csl((std.apk*)t, (int)argp);
        }
    }

    /// <summary>
    /// Forwards holder gv, as std.apl, with its address to csm.
    /// </summary>
    internal static unsafe void bzn(std.gv* t)
    {
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            csm((std.apl*)t, (int)argp);
        }
    }

    /// <summary>
    /// Frees a deviceTokenWebPush: ddf runs while the object is still live, then delete with 76.
    /// </summary>
    internal static unsafe void bzo(std.gu* t)
    {
        td.td_api.deviceTokenWebPush* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.deviceTokenWebPush*)argp.ToPointer();
            ddf(x);
            delete(x, 76u);
        }
    }

    /// <summary>
    /// Forwards holder gt, as std.apm, with its address to csn.
    /// </summary>
    internal static unsafe void bzp(std.gt* t)
    {
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            csn((std.apm*)t, (int)argp);
        }
    }

    /// <summary>
    /// Forwards holder gs, as std.apn, with its address to cso.
    /// </summary>
    internal static unsafe void bzq(std.gs* t)
    {
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            cso((std.apn*)t, (int)argp);
        }
    }

    /// <summary>
    /// Forwards holder gr, as std.apo, with its address to csp.
    /// </summary>
    internal static unsafe void bzr(std.gr* t)
    {
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            csp((std.apo*)t, (int)argp);
        }
    }

    /// <summary>
    /// Forwards holder gq, as std.app, with its address to csq.
    /// </summary>
    internal static unsafe void bzs(std.gq* t)
    {
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            csq((std.app*)t, (int)argp);
        }
    }

    /// <summary>
    /// Forwards holder gp, as std.apq, with its address to csr.
    /// </summary>
    internal static unsafe void bzt(std.gp* t)
    {
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            csr((std.apq*)t, (int)argp);
        }
    }

    /// <summary>
    /// Forwards holder go, as std.apr, with its address to css.
    /// </summary>
    internal static unsafe void bzu(std.go* t)
    {
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            css((std.apr*)t, (int)argp);
        }
    }

    /// <summary>
    /// Frees a connectionStateReady directly with 4. The four connectionState methods that follow
    /// use the same shape and constant.
    /// </summary>
    internal static unsafe void bzv(std.gj* t)
    {
        td.td_api.connectionStateReady* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.connectionStateReady*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 4u);
            }
        }
    }

    /// <summary>
    /// Frees a connectionStateUpdating directly with 4.
    /// </summary>
    internal static unsafe void bzw(std.gi* t)
    {
        td.td_api.connectionStateUpdating* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.connectionStateUpdating*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 4u);
            }
        }
    }

    /// <summary>
    /// Frees a connectionStateConnecting directly with 4.
    /// </summary>
    internal static unsafe void bzx(std.gh* t)
    {
        td.td_api.connectionStateConnecting* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.connectionStateConnecting*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 4u);
            }
        }
    }

    /// <summary>
    /// Frees a connectionStateConnectingToProxy directly with 4.
    /// </summary>
    internal static unsafe void bzy(std.gg* t)
    {
        td.td_api.connectionStateConnectingToProxy* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.connectionStateConnectingToProxy*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 4u);
            }
        }
    }

    /// <summary>
    /// Frees a connectionStateWaitingForNetwork directly with 4.
    /// </summary>
    internal static unsafe void bzz(std.gf* t)
    {
        td.td_api.connectionStateWaitingForNetwork* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.connectionStateWaitingForNetwork*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 4u);
            }
        }
    }

    /// <summary>
    /// Frees a checkChatUsernameResultPublicGroupsUnavailable directly with 4. All five
    /// checkChatUsernameResult methods share this constant.
    /// </summary>
    internal static unsafe void caa(std.ga* t)
    {
        td.td_api.checkChatUsernameResultPublicGroupsUnavailable* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.checkChatUsernameResultPublicGroupsUnavailable*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 4u);
            }
        }
    }

    /// <summary>
    /// Frees a checkChatUsernameResultPublicChatsTooMuch directly with 4.
    /// </summary>
    internal static unsafe void cab(std.fz* t)
    {
        td.td_api.checkChatUsernameResultPublicChatsTooMuch* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.checkChatUsernameResultPublicChatsTooMuch*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 4u);
            }
        }
    }

    /// <summary>
    /// Frees a checkChatUsernameResultUsernameOccupied directly with 4.
    /// </summary>
    internal static unsafe void cac(std.fy* t)
    {
        td.td_api.checkChatUsernameResultUsernameOccupied* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.checkChatUsernameResultUsernameOccupied*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 4u);
            }
        }
    }

    /// <summary>
    /// Frees a checkChatUsernameResultUsernameInvalid directly with 4.
    /// </summary>
    internal static unsafe void cad(std.fx* t)
    {
        td.td_api.checkChatUsernameResultUsernameInvalid* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.checkChatUsernameResultUsernameInvalid*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 4u);
            }
        }
    }

    /// <summary>
    /// Frees a checkChatUsernameResultOk directly with 4.
    /// </summary>
    internal static unsafe void cae(std.fw* t)
    {
        td.td_api.checkChatUsernameResultOk* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.checkChatUsernameResultOk*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 4u);
            }
        }
    }

    /// <summary>
    /// Frees a chatTypeSecret directly with 12. The chatType methods differ only in type and
    /// constant: 12 for Secret and Supergroup, 8 for BasicGroup and Private.
    /// </summary>
    internal static unsafe void caf(std.ft* t)
    {
        td.td_api.chatTypeSecret* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.chatTypeSecret*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 12u);
            }
        }
    }

    /// <summary>
    /// Frees a chatTypeSupergroup directly with 12.
    /// </summary>
    internal static unsafe void cag(std.fs* t)
    {
        td.td_api.chatTypeSupergroup* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.chatTypeSupergroup*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 12u);
            }
        }
    }

    /// <summary>
    /// Frees a chatTypeBasicGroup directly with 8.
    /// </summary>
    internal static unsafe void cah(std.fr* t)
    {
        td.td_api.chatTypeBasicGroup* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.chatTypeBasicGroup*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 8u);
            }
        }
    }

    /// <summary>
    /// Frees a chatTypePrivate directly with 8.
    /// </summary>
    internal static unsafe void cai(std.fq* t)
    {
        td.td_api.chatTypePrivate* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.chatTypePrivate*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 8u);
            }
        }
    }

    /// <summary>
    /// Forwards holder fn, as std.apt, with its address to cst.
    /// </summary>
    internal static unsafe void caj(std.fn* t)
    {
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            cst((std.apt*)t, (int)argp);
        }
    }

    /// <summary>
    /// Frees a chatReportReasonPornography directly with 4.
    /// </summary>
    internal static unsafe void cak(std.fm* t)
    {
        td.td_api.chatReportReasonPornography* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.chatReportReasonPornography*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 4u);
            }
        }
    }

    /// <summary>
    /// Frees a chatReportReasonViolence directly with 4.
    /// </summary>
    internal static unsafe void cal(std.fl* t)
    {
        td.td_api.chatReportReasonViolence* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.chatReportReasonViolence*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 4u);
            }
        }
    }

    /// <summary>
    /// Frees a chatReportReasonSpam directly with 4.
    /// </summary>
    internal static unsafe void cam(std.fk* t)
    {
        td.td_api.chatReportReasonSpam* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.chatReportReasonSpam*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 4u);
            }
        }
    }

    /// <summary>
    /// Frees a chatMemberStatusBanned directly with 8. Constants in this chatMemberStatus group
    /// range from 4 for Left and Member to 16 for Restricted and Administrator.
    /// </summary>
    internal static unsafe void can(std.fg* t)
    {
        td.td_api.chatMemberStatusBanned* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.chatMemberStatusBanned*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 8u);
            }
        }
    }

    /// <summary>
    /// Frees a chatMemberStatusLeft directly with 4.
    /// </summary>
    internal static unsafe void cao(std.ff* t)
    {
        td.td_api.chatMemberStatusLeft* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.chatMemberStatusLeft*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 4u);
            }
        }
    }

    /// <summary>
    /// Frees a chatMemberStatusRestricted directly with 16.
    /// </summary>
    internal static unsafe void cap(std.fe* t)
    {
        td.td_api.chatMemberStatusRestricted* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.chatMemberStatusRestricted*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 16u);
            }
        }
    }

    /// <summary>
    /// Frees a chatMemberStatusMember directly with 4.
    /// </summary>
    internal static unsafe void caq(std.fd* t)
    {
        td.td_api.chatMemberStatusMember* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.chatMemberStatusMember*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 4u);
            }
        }
    }

    /// <summary>
    /// Frees a chatMemberStatusAdministrator directly with 16.
    /// </summary>
    internal static unsafe void car(std.fc* t)
    {
        td.td_api.chatMemberStatusAdministrator* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.chatMemberStatusAdministrator*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 16u);
            }
        }
    }

    /// <summary>
    /// Frees a chatMemberStatusCreator directly with 8.
    /// </summary>
    internal static unsafe void cas(std.fb* t)
    {
        td.td_api.chatMemberStatusCreator* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.chatMemberStatusCreator*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 8u);
            }
        }
    }

    /// <summary>
    /// Frees a chatEventIsAllHistoryAvailableToggled directly with 8.
    /// </summary>
    internal static unsafe void cat(std.es* t)
    {
        td.td_api.chatEventIsAllHistoryAvailableToggled* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.chatEventIsAllHistoryAvailableToggled*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 8u);
            }
        }
    }

    /// <summary>
    /// Frees a chatEventStickerSetChanged directly with 24, with no helper before the free.
    /// </summary>
    internal static unsafe void cau(std.er* t)
    {
        td.td_api.chatEventStickerSetChanged* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.chatEventStickerSetChanged*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 24u);
            }
        }
    }

    /// <summary>
    /// Frees a chatEventSignMessagesToggled directly with 8.
    /// </summary>
    internal static unsafe void cav(std.eq* t)
    {
        td.td_api.chatEventSignMessagesToggled* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.chatEventSignMessagesToggled*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 8u);
            }
        }
    }

    /// <summary>
    /// Frees a chatEventInvitesToggled directly with 8.
    /// </summary>
    internal static unsafe void caw(std.ep* t)
    {
        td.td_api.chatEventInvitesToggled* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.chatEventInvitesToggled*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 8u);
            }
        }
    }

    /// <summary>
    /// Unlike the chatEvent methods around it, chatEventPhotoChanged goes through a helper: ddg
    /// runs on the live object before delete is called with 12.
    /// </summary>
    internal static unsafe void cax(std.eo* t)
    {
        td.td_api.chatEventPhotoChanged* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.chatEventPhotoChanged*)argp.ToPointer();
            ddg(x);
            delete(x, 12u);
        }
    }

    /// <summary>
    /// Passes the stored address and 1 to dan; no cast or free happens in this method.
    /// </summary>
    internal static unsafe void cay(std.en* t)
    {
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            dan((int)argp, 1u);
        }
    }

    /// <summary>
    /// Passes the stored address and 1 to dao, following the same shape as cay.
    /// </summary>
    internal static unsafe void caz(std.em* t)
    {
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            dao((int)argp, 1u);
        }
    }

    /// <summary>
    /// Passes the stored address and 1 to dap.
    /// </summary>
    internal static unsafe void cba(std.el* t)
    {
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            dap((int)argp, 1u);
        }
    }

    /// <summary>
    /// Forwards holder ek, as std.apv, with its address to csu.
    /// </summary>
    internal static unsafe void cbb(std.ek* t)
    {
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            csu((std.apv*)t, (int)argp);
        }
    }

    /// <summary>
    /// Forwards holder ej, as std.apw, with its address to csv.
    /// </summary>
    internal static unsafe void cbc(std.ej* t)
    {
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            csv((std.apw*)t, (int)argp);
        }
    }

    /// <summary>
    /// Frees a chatEventMemberLeft directly with 4.
    /// </summary>
    internal static unsafe void cbe(std.eh* t)
    {
        td.td_api.chatEventMemberLeft* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.chatEventMemberLeft*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 4u);
            }
        }
    }

    /// <summary>
    /// Frees a chatEventMemberJoined directly with 4.
    /// </summary>
    internal static unsafe void cbf(std.eg* t)
    {
        td.td_api.chatEventMemberJoined* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.chatEventMemberJoined*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 4u);
            }
        }
    }

    /// <summary>
    /// Frees a chatEventMessageUnpinned directly with 4.
    /// </summary>
    internal static unsafe void cbg(std.ef* t)
    {
        td.td_api.chatEventMessageUnpinned* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.chatEventMessageUnpinned*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 4u);
            }
        }
    }

    /// <summary>
    /// Forwards holder ec, as std.apx, with its address to csw.
    /// </summary>
    internal static unsafe void cbj(std.ec* t)
    {
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            csw((std.apx*)t, (int)argp);
        }
    }

    /// <summary>
    /// Frees a chatActionCancel directly with 4. In the chatAction run that follows, the Uploading
    /// variants pass 8 and the others pass 4.
    /// </summary>
    internal static unsafe void cbk(std.dz* t)
    {
        td.td_api.chatActionCancel* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.chatActionCancel*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 4u);
            }
        }
    }

    /// <summary>
    /// Frees a chatActionUploadingVideoNote directly with 8.
    /// </summary>
    internal static unsafe void cbl(std.dy* t)
    {
        td.td_api.chatActionUploadingVideoNote* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.chatActionUploadingVideoNote*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 8u);
            }
        }
    }

    /// <summary>
    /// Frees a chatActionRecordingVideoNote directly with 4.
    /// </summary>
    internal static unsafe void cbm(std.dx* t)
    {
        td.td_api.chatActionRecordingVideoNote* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.chatActionRecordingVideoNote*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 4u);
            }
        }
    }

    /// <summary>
    /// Frees a chatActionStartPlayingGame directly with 4.
    /// </summary>
    internal static unsafe void cbn(std.dw* t)
    {
        td.td_api.chatActionStartPlayingGame* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.chatActionStartPlayingGame*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 4u);
            }
        }
    }

    /// <summary>
    /// Frees a chatActionChoosingContact directly with 4.
    /// </summary>
    internal static unsafe void cbo(std.dv* t)
    {
        td.td_api.chatActionChoosingContact* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.chatActionChoosingContact*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 4u);
            }
        }
    }

    /// <summary>
    /// Frees a chatActionChoosingLocation directly with 4.
    /// </summary>
    internal static unsafe void cbp(std.du* t)
    {
        td.td_api.chatActionChoosingLocation* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.chatActionChoosingLocation*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 4u);
            }
        }
    }

    /// <summary>
    /// Frees a chatActionUploadingDocument directly with 8.
    /// </summary>
    internal static unsafe void cbq(std.dt* t)
    {
        td.td_api.chatActionUploadingDocument* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.chatActionUploadingDocument*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 8u);
            }
        }
    }

    /// <summary>
    /// Frees a chatActionUploadingPhoto directly with 8.
    /// </summary>
    internal static unsafe void cbr(std.ds* t)
    {
        td.td_api.chatActionUploadingPhoto* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.chatActionUploadingPhoto*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 8u);
            }
        }
    }

    /// <summary>
    /// Frees a chatActionUploadingVoiceNote directly with 8.
    /// </summary>
    internal static unsafe void cbs(std.dr* t)
    {
        td.td_api.chatActionUploadingVoiceNote* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.chatActionUploadingVoiceNote*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 8u);
            }
        }
    }

    /// <summary>
    /// Frees a chatActionRecordingVoiceNote directly with 4.
    /// </summary>
    internal static unsafe void cbt(std.dq* t)
    {
        td.td_api.chatActionRecordingVoiceNote* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.chatActionRecordingVoiceNote*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 4u);
            }
        }
    }

    /// <summary>
    /// Frees a chatActionUploadingVideo directly with 8.
    /// </summary>
    internal static unsafe void cbu(std.dp* t)
    {
        td.td_api.chatActionUploadingVideo* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.chatActionUploadingVideo*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 8u);
            }
        }
    }

    /// <summary>
    /// Frees a chatActionRecordingVideo directly with 4.
    /// </summary>
    internal static unsafe void cbv(std.dn* t)
    {
        td.td_api.chatActionRecordingVideo* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.chatActionRecordingVideo*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 4u);
            }
        }
    }

    /// <summary>
    /// Frees a chatActionTyping directly with 4.
    /// </summary>
    internal static unsafe void cbw(std.dm* t)
    {
        td.td_api.chatActionTyping* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.chatActionTyping*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 4u);
            }
        }
    }

    /// <summary>
    /// Forwards holder dj, as std.apy, with its address to csx.
    /// </summary>
    internal static unsafe void cbx(std.dj* t)
    {
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            csx((std.apy*)t, (int)argp);
        }
    }

    /// <summary>
    /// Forwards holder di, as std.apz, with its address to csy.
    /// </summary>
    internal static unsafe void cby(std.di* t)
    {
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            csy((std.apz*)t, (int)argp);
        }
    }

    /// <summary>
    /// Forwards holder df, as std.aqa, with its address to csz.
    /// </summary>
    internal static unsafe void cbz(std.df* t)
    {
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            csz((std.aqa*)t, (int)argp);
        }
    }

    /// <summary>
    /// Frees a callStateHangingUp directly with 4.
    /// </summary>
    internal static unsafe void ccb(std.dd* t)
    {
        td.td_api.callStateHangingUp* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.callStateHangingUp*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 4u);
            }
        }
    }

    /// <summary>
    /// Among the callState methods, only callStateReady uses a helper: ddh runs on the live object,
    /// then delete is called with 80.
    /// </summary>
    internal static unsafe void ccc(std.cz* t)
    {
        td.td_api.callStateReady* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.callStateReady*)argp.ToPointer();
            ddh(x);
            delete(x, 80u);
        }
    }

    /// <summary>
    /// Frees a callStateExchangingKeys directly with 4.
    /// </summary>
    internal static unsafe void ccd(std.cy* t)
    {
        td.td_api.callStateExchangingKeys* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.callStateExchangingKeys*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 4u);
            }
        }
    }

    /// <summary>
    /// Frees a callStatePending directly with 8.
    /// </summary>
    internal static unsafe void cce(std.cx* t)
    {
        td.td_api.callStatePending* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.callStatePending*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 8u);
            }
        }
    }

    /// <summary>
    /// Frees a callDiscardReasonHungUp directly with 4. The other callDiscardReason methods below
    /// are identical apart from their type.
    /// </summary>
    internal static unsafe void ccf(std.ct* t)
    {
        td.td_api.callDiscardReasonHungUp* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.callDiscardReasonHungUp*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 4u);
            }
        }
    }

    /// <summary>
    /// Frees a callDiscardReasonDisconnected directly with 4.
    /// </summary>
    internal static unsafe void ccg(std.cs* t)
    {
        td.td_api.callDiscardReasonDisconnected* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.callDiscardReasonDisconnected*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 4u);
            }
        }
    }

    /// <summary>
    /// Frees a callDiscardReasonDeclined directly with 4.
    /// </summary>
    internal static unsafe void cch(std.cr* t)
    {
        td.td_api.callDiscardReasonDeclined* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.callDiscardReasonDeclined*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 4u);
            }
        }
    }

    /// <summary>
    /// Frees a callDiscardReasonMissed directly with 4.
    /// </summary>
    internal static unsafe void cci(std.cq* t)
    {
        td.td_api.callDiscardReasonMissed* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.callDiscardReasonMissed*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 4u);
            }
        }
    }

    /// <summary>
    /// Frees a callDiscardReasonEmpty directly with 4.
    /// </summary>
    internal static unsafe void ccj(std.cp* t)
    {
        td.td_api.callDiscardReasonEmpty* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.callDiscardReasonEmpty*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 4u);
            }
        }
    }

    /// <summary>
    /// Frees an authorizationStateClosed directly with 4.
    /// </summary>
    internal static unsafe void cck(std.cf* t)
    {
        td.td_api.authorizationStateClosed* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.authorizationStateClosed*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 4u);
            }
        }
    }

    /// <summary>
    /// Frees an authorizationStateClosing directly with 4.
    /// </summary>
    internal static unsafe void ccl(std.ce* t)
    {
        td.td_api.authorizationStateClosing* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.authorizationStateClosing*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 4u);
            }
        }
    }

    /// <summary>
    /// Frees an authorizationStateLoggingOut directly with 4.
    /// </summary>
    internal static unsafe void ccm(std.cd* t)
    {
        td.td_api.authorizationStateLoggingOut* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.authorizationStateLoggingOut*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 4u);
            }
        }
    }

    /// <summary>
    /// Frees an authorizationStateReady directly with 4.
    /// </summary>
    internal static unsafe void ccn(std.cc* t)
    {
        td.td_api.authorizationStateReady* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.authorizationStateReady*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 4u);
            }
        }
    }

    /// <summary>
    /// Passes the stored address and 1 to daq; no cast or free happens in this method.
    /// </summary>
    internal static unsafe void cco(std.cb* t)
    {
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            daq((int)argp, 1u);
        }
    }

    /// <summary>
    /// Frees an authorizationStateWaitPhoneNumber directly with 4.
    /// </summary>
    internal static unsafe void ccq(std.bz* t)
    {
        td.td_api.authorizationStateWaitPhoneNumber* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.authorizationStateWaitPhoneNumber*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 4u);
            }
        }
    }

    /// <summary>
    /// Frees an authorizationStateWaitEncryptionKey directly with 8, unlike the 4 used by the other
    /// authorizationState methods here.
    /// </summary>
    internal static unsafe void ccr(std.bx* t)
    {
        td.td_api.authorizationStateWaitEncryptionKey* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.authorizationStateWaitEncryptionKey*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 8u);
            }
        }
    }

    /// <summary>
    /// Frees an authorizationStateWaitTdlibParameters directly with 4.
    /// </summary>
    internal static unsafe void ccs(std.bw* t)
    {
        td.td_api.authorizationStateWaitTdlibParameters* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.authorizationStateWaitTdlibParameters*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 4u);
            }
        }
    }

    /// <summary>
    /// Forwards holder bv, as std.aqb, with its address to cta.
    /// </summary>
    internal static unsafe void cct(std.bv* t)
    {
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            cta((std.aqb*)t, (int)argp);
        }
    }

    /// <summary>
    /// Frees an authenticationCodeTypeCall directly with 8. The Sms and TelegramMessage methods
    /// below use the same constant.
    /// </summary>
    internal static unsafe void ccu(std.bu* t)
    {
        td.td_api.authenticationCodeTypeCall* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.authenticationCodeTypeCall*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 8u);
            }
        }
    }

    /// <summary>
    /// Frees an authenticationCodeTypeSms directly with 8.
    /// </summary>
    internal static unsafe void ccv(std.bt* t)
    {
        td.td_api.authenticationCodeTypeSms* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.authenticationCodeTypeSms*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 8u);
            }
        }
    }

    /// <summary>
    /// Frees an authenticationCodeTypeTelegramMessage directly with 8.
    /// </summary>
    internal static unsafe void ccw(std.bs* t)
    {
        td.td_api.authenticationCodeTypeTelegramMessage* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.authenticationCodeTypeTelegramMessage*)argp.ToPointer();
            if (x != null)
            {
                delete(x, 8u);
            }
        }
    }

    /// <summary>
    /// Forwards holder xu, reinterpreted as std.amk, with its address to ctb.
    /// </summary>
    internal static unsafe void ccx(std.xu* t)
    {
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            ctb((std.amk*)t, (int)argp);
        }
    }

    /// <summary>
    /// Forwards holder tc, as std.anc, with its address to ctc.
    /// </summary>
    internal static unsafe void cdc(std.tc* t)
    {
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            ctc((std.anc*)t, (int)argp);
        }
    }

    /// <summary>
    /// Frees a tdlibParameters. ddi runs first while the object is live, then delete is called with
    /// 188, the largest constant in this class.
    /// </summary>
    internal static unsafe void cdd(std.ta* t)
    {
        td.td_api.tdlibParameters* x;
        var pt = (int*)t;
        IntPtr argp = (IntPtr)(*pt);
        if (argp != IntPtr.Zero)
        {
            x = (td.td_api.tdlibParameters*)argp.ToPointer();
            ddi(x);
            delete(x, 188u);
        }
    }
}
