/*
 * Bridges native memory and managed code in three ways. It frees and replaces the buffers of
 * vector-like blocks whose first three 32-bit words hold the start, end and capacity-end
 * addresses. It walks element ranges and runs a per-element cleanup routine on each element. It
 * also turns native objects, reached through a handle word, into new Telegram.Td.Api instances.
 * The buffer replacers (did, dij, din, dip, dir, dit) run the same per-element routines as the
 * range loops etp, etq, ets, ett, etu and etv, then hand the old storage to azy. Byte copies go
 * through the C runtime memmove, and ezw moves a handle word from one slot to another.
 */
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module1
{
    /// <summary>
    /// The C runtime memmove copies the given number of bytes and gives correct results even when
    /// the source and destination overlap. The cdecl convention matches that export, and
    /// SuppressUnmanagedCodeSecurity skips the per-call security stack walk.
    /// </summary>
    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "memmove", SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal static extern unsafe void* memmove(void* p0, void* p1, uint p2);

    /// <summary>
    /// Hands _Ptr, its element count and a 4-byte element size to azy; t is not read. die (8-byte
    /// elements), dig, dii, dim, dio, diq and dis follow the same pattern.
    /// </summary>
    internal static unsafe void dic(std.atv* t, std.gb* _Ptr, uint _Count) => azy(_Ptr, _Count, sizeof(int));

    /// <summary>
    /// Replaces the buffer of the block at t, whose slot 0 is the first element, slot 1 is one past
    /// the last live element and slot 2 is one past the reserved capacity. The old contents are
    /// cleaned up and released before the new addresses are stored. The caller must already have
    /// taken anything it needs from the old buffer, and the new buffer then belongs to t.
    /// </summary>
    internal static unsafe void did(std.gd* t, std.gb* _Newvec, uint _Newsize, uint _Newcapacity)
    {
        // The block is read and written as three 32-bit ints, so each address stored here must fit
        // in 4 bytes.
        int* vec = (int*)t;
        // The old start has to be read first because the writes below overwrite it. A zero start
        // means no buffer is present, so the cleanup and release are both skipped.
        int _Old_vec = vec[0];
        if (_Old_vec != 0)
        {
            var _Last = (std.gb*)vec[1];
            // Only the live range up to slot 1 is passed to clo; the slots between the end and the
            // capacity are never touched.
            for (var i = (std.gb*)_Old_vec; i != _Last; ++i)
                clo(i);

            // The capacity in elements is the byte span shifted right by 2. For example, a buffer
            // at 0x1000 with capacity end 0x1010 gives 0x10 >> 2 = 4 elements of 4 bytes each for
            // azy.
            azy((void*)_Old_vec, (uint)((vec[2] - _Old_vec) >> 2), sizeof(int));
        }

        // The end and capacity are stored as byte addresses. For _Newvec 0x2000, _Newsize 3 and
        // _Newcapacity 5, slot 1 becomes 0x200C and slot 2 becomes 0x2014. _Newsize must not
        // exceed _Newcapacity, or the end would lie past the capacity.
        vec[0] = (int)_Newvec;
        vec[1] = (int)_Newsize * 4 + (int)_Newvec;
        vec[2] = (int)_Newcapacity * 4 + (int)_Newvec;
    }

    internal static unsafe void die(std.aty* t, long* _Ptr, uint _Count) => azy(_Ptr, _Count, sizeof(long));

    /// <summary>
    /// Copies the long range [_First, _Last) to _Dest by byte count; three elements give 3 * 8 = 24
    /// bytes. Because memmove allows overlap, _Dest may lie inside the source range and elements
    /// can be shifted within one buffer. Neither t nor memmove's return value is used.
    /// </summary>
    internal static unsafe void dif(std.fv* t, long* _First, long* _Last, long* _Dest) => memmove(_Dest, _First, (uint)((_Last - _First) * sizeof(long)));

    internal static unsafe void dig(std.auc* t, int* _Ptr, uint _Count) => azy(_Ptr, _Count, sizeof(int));

    /// <summary>
    /// Same as dif for 4-byte ints, so a range of 5 elements becomes a 20-byte copy.
    /// </summary>
    internal static unsafe void dih(std.ey* t, int* _First, int* _Last, int* _Dest) => memmove(_Dest, _First, (uint)((_Last - _First) * sizeof(int)));

    internal static unsafe void dii(std.auf* t, std.ea* _Ptr, uint _Count) => azy(_Ptr, _Count, sizeof(int));

    /// <summary>
    /// Same replace-and-release sequence as did, with clz run on each live old element before the
    /// old storage is handed to azy.
    /// </summary>
    internal static unsafe void dij(std.ev* t, std.ea* _Newvec, uint _Newsize, uint _Newcapacity)
    {
        int* vec = (int*)t;
        int _Old_vec = vec[0];
        if (_Old_vec != 0)
        {
            var _Last = (std.ea*)vec[1];
            for (var i = (std.ea*)_Old_vec; i != _Last; ++i)
                clz(i);

            azy((void*)_Old_vec, (uint)((vec[2] - _Old_vec) >> 2), sizeof(int));
        }

        vec[0] = (int)_Newvec;
        vec[1] = (int)_Newsize * 4 + (int)_Newvec;
        vec[2] = (int)_Newcapacity * 4 + (int)_Newvec;
    }

    /// <summary>
    /// dik passes 24 as the element size, so _Count here counts 24-byte units rather than 4-byte
    /// ones.
    /// </summary>
    internal static unsafe void dik(std.aul* t, std.j* _Ptr, uint _Count) => azy(_Ptr, _Count, 24);

    internal static unsafe void dim(std.auo* t, std.cn* _Ptr, uint _Count) => azy(_Ptr, _Count, sizeof(int));

    /// <summary>
    /// Same sequence as did, with cmo run on each live old element.
    /// </summary>
    internal static unsafe void din(std.da* t, std.cn* _Newvec, uint _Newsize, uint _Newcapacity)
    {
        int* vec = (int*)t;
        int _Old_vec = vec[0];
        if (_Old_vec != 0)
        {
            var _Last = (std.cn*)vec[1];
            for (var i = (std.cn*)_Old_vec; i != _Last; ++i)
                cmo(i);

            azy((void*)_Old_vec, (uint)((vec[2] - _Old_vec) >> 2), sizeof(int));
        }

        vec[0] = (int)_Newvec;
        vec[1] = (int)_Newsize * 4 + (int)_Newvec;
        vec[2] = (int)_Newcapacity * 4 + (int)_Newvec;
    }

    internal static unsafe void dio(std.aur* t, std.cj* _Ptr, uint _Count) => azy(_Ptr, _Count, sizeof(int));

    /// <summary>
    /// Same sequence as did, except that each live old element is passed to fbk with a second
    /// argument of 0.
    /// </summary>
    internal static unsafe void dip(std.cl* t, std.cj* _Newvec, uint _Newsize, uint _Newcapacity)
    {
        int* vec = (int*)t;
        int _Old_vec = vec[0];
        if (_Old_vec != 0)
        {
            var _Last = (std.cj*)vec[1];
            for (var i = (std.cj*)_Old_vec; i != _Last; ++i)
                fbk(i, 0);

            azy((void*)_Old_vec, (uint)((vec[2] - _Old_vec) >> 2), sizeof(int));
        }

        vec[0] = (int)_Newvec;
        vec[1] = (int)_Newsize * 4 + (int)_Newvec;
        vec[2] = (int)_Newcapacity * 4 + (int)_Newvec;
    }

    internal static unsafe void diq(std.auu* t, std.ez* _Ptr, uint _Count) => azy(_Ptr, _Count, sizeof(int));

    /// <summary>
    /// Same sequence as did, with cmy run on each live old element.
    /// </summary>
    internal static unsafe void dir(std.ci* t, std.ez* _Newvec, uint _Newsize, uint _Newcapacity)
    {
        int* vec = (int*)t;
        int _Old_vec = vec[0];
        if (_Old_vec != 0)
        {
            var _Last = (std.ez*)vec[1];
            for (var i = (std.ez*)_Old_vec; i != _Last; ++i)
                cmy(i);

            azy((void*)_Old_vec, (uint)((vec[2] - _Old_vec) >> 2), sizeof(int));
        }

        vec[0] = (int)_Newvec;
        vec[1] = (int)_Newsize * 4 + (int)_Newvec;
        vec[2] = (int)_Newcapacity * 4 + (int)_Newvec;
    }

    internal static unsafe void dis(std.aux* t, std.bm* _Ptr, uint _Count) => azy(_Ptr, _Count, sizeof(int));

    /// <summary>
    /// Same sequence as did, with cnf run on each live old element.
    /// </summary>
    internal static unsafe void dit(std.bo* t, std.bm* _Newvec, uint _Newsize, uint _Newcapacity)
    {
        int* vec = (int*)t;
        int _Old_vec = vec[0];
        if (_Old_vec != 0)
        {
            var _Last = (std.bm*)vec[1];
            for (var i = (std.bm*)_Old_vec; i != _Last; ++i)
                cnf(i);

            azy((void*)_Old_vec, (uint)((vec[2] - _Old_vec) >> 2), sizeof(int));
        }

        vec[0] = (int)_Newvec;
        vec[1] = (int)_Newsize * 4 + (int)_Newvec;
        vec[2] = (int)_Newcapacity * 4 + (int)_Newvec;
    }

    /// <summary>
    /// Builds an Error from the native object whose address is the first word at from. A zero
    /// address yields null instead of an object, and the converters below check the handle the same
    /// way. The int at offset 4 becomes the first constructor argument and the string bay produces
    /// from offset 8 becomes the second.
    /// </summary>
    internal static unsafe Telegram.Td.Api.Error dkt(std.hb* from)
    {
        // from itself is dereferenced before any check, so it must point to a readable slot even
        // when the handle it holds is zero.
        var @this = (byte*)*(int*)from;
        if (@this == null)
            return null;
        string message = bay((std.j*)(@this + 8));
        return new(*(int*)(@this + 4), message);
    }

    /// <summary>
    /// Builds a DraftMessage from the native object at the handle.
    /// </summary>
    internal static unsafe Telegram.Td.Api.DraftMessage dlb(std.ha* from)
    {
        var @this = (byte*)*(int*)from;
        if (@this == null)
            return null;
        // The long at offset 8 and the value dot builds from offset 16 are passed in that order;
        // bytes 0 to 7 of the object are not read.
        return new(*(long*)(@this + 8), dot((std.kc*)(@this + 16)));
    }

    /// <summary>
    /// Passes the three consecutive ints at offsets 4, 8 and 12 to the constructor in that order.
    /// </summary>
    internal static unsafe Telegram.Td.Api.GameHighScore dps(std.hy* from)
    {
        var @this = (byte*)*(int*)from;
        if (@this == null)
            return null;
        return new(*(int*)(@this + 4), *(int*)(@this + 8), *(int*)(@this + 12));
    }

    /// <summary>
    /// Reads two doubles at offsets 8 and 16; the object's first 8 bytes are skipped.
    /// </summary>
    internal static unsafe Telegram.Td.Api.Location dqj(std.lh* from)
    {
        var @this = (byte*)*(int*)from;
        if (@this == null)
            return null;
        return new(*(double*)(@this + 8), *(double*)(@this + 16));
    }

    /// <summary>
    /// bay reads at offset 4 and the long comes from offset 32. Bytes 8 to 31 are not read directly
    /// here.
    /// </summary>
    internal static unsafe Telegram.Td.Api.LabeledPricePart dsq(std.lb* from)
    {
        var @this = (byte*)*(int*)from;
        if (@this == null)
            return null;
        return new(bay((std.j*)(@this + 4)), *(long*)(@this + 32));
    }

    /// <summary>
    /// This converter and the next two hold the handle as an int and add the offset with integer
    /// arithmetic; handle 0x3000 gives 0x3004 for bbm.
    /// </summary>
    internal static unsafe Telegram.Td.Api.StickerEmojis eaf(std.rv* from)
    {
        int @this = *(int*)from;
        if (@this == 0)
            return null;
        return new(bbm(@this + 4));
    }

    /// <summary>
    /// The int sum is cast back to a std.j pointer before being passed to bay.
    /// </summary>
    internal static unsafe Telegram.Td.Api.TestString ebp(std.tf* from)
    {
        int @this = *(int*)from;
        if (@this == 0)
            return null;
        return new(bay((std.j*)(@this + 4)));
    }

    /// <summary>
    /// bdo receives the address 4 bytes past the handle.
    /// </summary>
    internal static unsafe Telegram.Td.Api.UserPrivacySettingRules eel(std.xd* from)
    {
        int @this = *(int*)from;
        if (@this == 0)
            return null;
        return new(bdo(@this + 4));
    }

    /// <summary>
    /// The int at offset 4 and the value bdc builds from offset 8 become the two constructor
    /// arguments.
    /// </summary>
    internal static unsafe Telegram.Td.Api.StickerSets eer(std.sa* from)
    {
        var @this = (byte*)*(int*)from;
        if (@this == null)
            return null;
        return new(*(int*)(@this + 4), bdc((std.sb*)(@this + 8)));
    }

    /// <summary>
    /// Runs clk on each element from _First up to but not including _Last. An empty range (_First
    /// equal to _Last) does nothing, and _Al is never read. Most of the loops that follow have this
    /// shape, each with its own per-element routine.
    /// </summary>
    internal static unsafe void esk(std.kc* _First, std.kc* _Last, std.aqd* _Al)
    {
        var f = _First;
        var end = _Last;
        for (; f != end; ++f)
            clk(f);
    }

    internal static unsafe void esl(std.hd* _First, std.hd* _Last, std.aqg* _Al)
    {
        var f = _First;
        var end = _Last;
        for (; f != end; ++f)
            cjl(f);
    }

    internal static unsafe void esm(std.ks* _First, std.ks* _Last, std.aqj* _Al)
    {
        var f = _First;
        var end = _Last;
        for (; f != end; ++f)
            cff(f);
    }

    internal static unsafe void esn(std.gk* _First, std.gk* _Last, std.aqm* _Al)
    {
        var f = _First;
        var end = _Last;
        for (; f != end; ++f)
            ckt(f);
    }

    internal static unsafe void eso(std.jo* _First, std.jo* _Last, std.aqp* _Al)
    {
        var f = _First;
        var end = _Last;
        for (; f != end; ++f)
            cfd(f);
    }

    internal static unsafe void esp(std.ya* _First, std.ya* _Last, std.aqs* _Al)
    {
        var f = _First;
        var end = _Last;
        for (; f != end; ++f)
            cfl(f);
    }

    internal static unsafe void esq(std.rt* _First, std.rt* _Last, std.aqv* _Al)
    {
        var f = _First;
        var end = _Last;
        for (; f != end; ++f)
            ciy(f);
    }

    internal static unsafe void esr(std.pp* _First, std.pp* _Last, std.aqy* _Al)
    {
        var f = _First;
        var end = _Last;
        for (; f != end; ++f)
            ckz(f);
    }

    internal static unsafe void ess(std.ww* _First, std.ww* _Last, std.arb* _Al)
    {
        var f = _First;
        var end = _Last;
        for (; f != end; ++f)
            cfv(f);
    }

    /// <summary>
    /// Each element's first word is a handle. Only non-zero handles are passed to cvb along with
    /// the handle value, so zero words are skipped. ebp checks this same first word of a std.tf and
    /// returns null when it is zero.
    /// </summary>
    internal static unsafe void est(std.tf* _First, std.tf* _Last, std.arh* _Al)
    {
        var f = _First;
        var end = _Last;
        for (; f != end; ++f)
        {
            int value = *(int*)f;
            if (value != 0)
                cvb((std.anb*)f, value);
        }
    }

    internal static unsafe void esu(std.te* _First, std.te* _Last, std.ark* _Al)
    {
        var f = _First;
        var end = _Last;
        for (; f != end; ++f)
            cha(f);
    }

    /// <summary>
    /// As in est, a zero first word is skipped and cvk receives the non-zero value.
    /// </summary>
    internal static unsafe void esv(std.ss* _First, std.ss* _Last, std.arn* _Al)
    {
        var f = _First;
        var end = _Last;
        for (; f != end; ++f)
        {
            int value = *(int*)f;
            if (value != 0)
                cvk((std.ane*)f, value);
        }
    }

    internal static unsafe void esw(std.sh* _First, std.sh* _Last, std.arq* _Al)
    {
        var f = _First;
        var end = _Last;
        for (; f != end; ++f)
            chk(f);
    }

    internal static unsafe void esx(std.sf* _First, std.sf* _Last, std.art* _Al)
    {
        var f = _First;
        var end = _Last;
        for (; f != end; ++f)
            cho(f);
    }

    internal static unsafe void esy(std.rz* _First, std.rz* _Last, std.arw* _Al)
    {
        var f = _First;
        var end = _Last;
        for (; f != end; ++f)
            chs(f);
    }

    internal static unsafe void esz(std.rv* _First, std.rv* _Last, std.arz* _Al)
    {
        var f = _First;
        var end = _Last;
        for (; f != end; ++f)
            chw(f);
    }

    internal static unsafe void eta(std.ru* _First, std.ru* _Last, std.asc* _Al)
    {
        var f = _First;
        var end = _Last;
        for (; f != end; ++f)
            ckn(f);
    }

    internal static unsafe void etb(std.rp* _First, std.rp* _Last, std.asf* _Al)
    {
        var f = _First;
        var end = _Last;
        for (; f != end; ++f)
            cid(f);
    }

    internal static unsafe void etc(std.qh* _First, std.qh* _Last, std.asi* _Al)
    {
        var f = _First;
        var end = _Last;
        for (; f != end; ++f)
            cwo(f);
    }

    /// <summary>
    /// A zero first word is skipped here too; cwq gets the element and its handle value.
    /// </summary>
    internal static unsafe void etd(std.ie* _First, std.ie* _Last, std.anm* _Al)
    {
        var f = _First;
        var end = _Last;
        for (; f != end; ++f)
        {
            int value = *(int*)f;
            if (value != 0)
                cwq((std.apg*)f, value);
        }
    }

    internal static unsafe void ete(std.qe* _First, std.qe* _Last, std.asl* _Al)
    {
        var f = _First;
        var end = _Last;
        for (; f != end; ++f)
            cww(f);
    }

    /// <summary>
    /// Skips zero first words and passes the rest, with their value, to cwy.
    /// </summary>
    internal static unsafe void etf(std.kw* _First, std.kw* _Last, std.anp* _Al)
    {
        var f = _First;
        var end = _Last;
        for (; f != end; ++f)
        {
            int value = *(int*)f;
            if (value != 0)
                cwy((std.aoo*)f, value);
        }
    }

    /// <summary>
    /// Skips zero first words and passes the rest, with their value, to dae.
    /// </summary>
    internal static unsafe void etg(std.pr* _First, std.pr* _Last, std.aso* _Al)
    {
        var f = _First;
        var end = _Last;
        for (; f != end; ++f)
        {
            int value = *(int*)f;
            if (value != 0)
                dae((std.auz*)f, value);
        }
    }

    internal static unsafe void eth(std.og* _First, std.og* _Last, std.ass* _Al)
    {
        var f = _First;
        var end = _Last;
        for (; f != end; ++f)
            cje(f);
    }

    internal static unsafe void eti(std.qi* _First, std.qi* _Last, std.asv* _Al)
    {
        var f = _First;
        var end = _Last;
        for (; f != end; ++f)
            cji(f);
    }

    internal static unsafe void etj(std.nk* _First, std.nk* _Last, std.asy* _Al)
    {
        var f = _First;
        var end = _Last;
        for (; f != end; ++f)
            cjp(f);
    }

    /// <summary>
    /// dsq also reads a std.lb's first word as the object address and treats zero as empty; here a
    /// zero word is skipped and any other value goes to cxv.
    /// </summary>
    internal static unsafe void etk(std.lb* _First, std.lb* _Last, std.atc* _Al)
    {
        var f = _First;
        var end = _Last;
        for (; f != end; ++f)
        {
            int value = *(int*)f;
            if (value != 0)
                cxv((std.aop*)f, value);
        }
    }

    internal static unsafe void etl(std.im* _First, std.im* _Last, std.atg* _Al)
    {
        var f = _First;
        var end = _Last;
        for (; f != end; ++f)
            ckk(f);
    }

    internal static unsafe void etm(std.hy* _First, std.hy* _Last, std.atj* _Al)
    {
        var f = _First;
        var end = _Last;
        for (; f != end; ++f)
            cky(f);
    }

    internal static unsafe void etn(std.lo* _First, std.lo* _Last, std.atn* _Al)
    {
        var f = _First;
        var end = _Last;
        for (; f != end; ++f)
            cmd(f);
    }

    internal static unsafe void eto(std.to* _First, std.to* _Last, std.atq* _Al)
    {
        var f = _First;
        var end = _Last;
        for (; f != end; ++f)
            clh(f);
    }

    /// <summary>
    /// Uses the same per-element routine as did, so a range cleaned here gets the same treatment as
    /// the live elements did releases.
    /// </summary>
    internal static unsafe void etp(std.gb* _First, std.gb* _Last, std.atv* _Al)
    {
        var f = _First;
        var end = _Last;
        for (; f != end; ++f)
            clo(f);
    }

    /// <summary>
    /// Uses the same per-element routine as dij.
    /// </summary>
    internal static unsafe void etq(std.ea* _First, std.ea* _Last, std.auf* _Al)
    {
        var f = _First;
        var end = _Last;
        for (; f != end; ++f)
            clz(f);
    }

    /// <summary>
    /// Uses the same per-element routine as din.
    /// </summary>
    internal static unsafe void ets(std.cn* _First, std.cn* _Last, std.auo* _Al)
    {
        var f = _First;
        var end = _Last;
        for (; f != end; ++f)
            cmo(f);
    }

    /// <summary>
    /// Passes 0 as fbk's second argument, matching dip.
    /// </summary>
    internal static unsafe void ett(std.cj* _First, std.cj* _Last, std.aur* _Al)
    {
        var f = _First;
        var end = _Last;
        for (; f != end; ++f)
            fbk(f, 0);
    }

    /// <summary>
    /// Uses the same per-element routine as dir.
    /// </summary>
    internal static unsafe void etu(std.ez* _First, std.ez* _Last, std.auu* _Al)
    {
        var f = _First;
        var end = _Last;
        for (; f != end; ++f)
            cmy(f);
    }

    /// <summary>
    /// Uses the same per-element routine as dit.
    /// </summary>
    internal static unsafe void etv(std.bm* _First, std.bm* _Last, std.aux* _Al)
    {
        var f = _First;
        var end = _Last;
        for (; f != end; ++f)
            cnf(f);
    }

    /// <summary>
    /// Returns its argument unchanged. Each pair that follows couples such an identity function
    /// with a single-element cleanup that ignores its allocator argument and calls the same routine
    /// as the matching range loop.
    /// </summary>
    internal static unsafe std.kc* evi(std.kc* _Ptr) => _Ptr;

    /// <summary>
    /// Single-element form of esk.
    /// </summary>
    internal static unsafe void evj(std.aqd* @al, std.kc* _Ptr) => clk(_Ptr);

    internal static unsafe std.hd* evk(std.hd* _Ptr) => _Ptr;

    internal static unsafe void evl(std.aqg* @al, std.hd* _Ptr) => cjl(_Ptr);

    internal static unsafe std.ks* evm(std.ks* _Ptr) => _Ptr;

    internal static unsafe void evn(std.aqj* @al, std.ks* _Ptr) => cff(_Ptr);

    internal static unsafe std.gk* evo(std.gk* _Ptr) => _Ptr;

    internal static unsafe void evp(std.aqm* @al, std.gk* _Ptr) => ckt(_Ptr);

    internal static unsafe std.jo* evq(std.jo* _Ptr) => _Ptr;

    internal static unsafe void evr(std.aqp* @al, std.jo* _Ptr) => cfd(_Ptr);

    internal static unsafe std.ya* evs(std.ya* _Ptr) => _Ptr;

    internal static unsafe void evt(std.aqs* @al, std.ya* _Ptr) => cfl(_Ptr);

    internal static unsafe std.rt* evu(std.rt* _Ptr) => _Ptr;

    internal static unsafe void evv(std.aqv* @al, std.rt* _Ptr) => ciy(_Ptr);

    internal static unsafe std.pp* evw(std.pp* _Ptr) => _Ptr;

    internal static unsafe void evx(std.aqy* @al, std.pp* _Ptr) => ckz(_Ptr);

    internal static unsafe std.ww* evy(std.ww* _Ptr) => _Ptr;

    internal static unsafe void evz(std.arb* @al, std.ww* _Ptr) => cfv(_Ptr);

    internal static unsafe std.tf* ewa(std.tf* _Ptr) => _Ptr;

    /// <summary>
    /// Single-element form of est; a zero handle is left alone and anything else goes to cvb with
    /// its value.
    /// </summary>
    internal static unsafe void ewb(std.arh* @al, std.tf* _Ptr)
    {
        int value = *(int*)_Ptr;
        if (value != 0)
            cvb((std.anb*)_Ptr, value);
    }

    internal static unsafe std.te* ewc(std.te* _Ptr) => _Ptr;

    internal static unsafe void ewd(std.ark* @al, std.te* _Ptr) => cha(_Ptr);

    internal static unsafe std.ss* ewe(std.ss* _Ptr) => _Ptr;

    /// <summary>
    /// Single-element form of esv, with the same zero check.
    /// </summary>
    internal static unsafe void ewf(std.arn* @al, std.ss* _Ptr)
    {
        int value = *(int*)_Ptr;
        if (value != 0)
            cvk((std.ane*)_Ptr, value);
    }

    internal static unsafe std.sh* ewg(std.sh* _Ptr) => _Ptr;

    internal static unsafe void ewh(std.arq* @al, std.sh* _Ptr) => chk(_Ptr);

    internal static unsafe std.sf* ewi(std.sf* _Ptr) => _Ptr;

    internal static unsafe void ewj(std.art* @al, std.sf* _Ptr) => cho(_Ptr);

    internal static unsafe std.rz* ewk(std.rz* _Ptr) => _Ptr;

    internal static unsafe void ewl(std.arw* @al, std.rz* _Ptr) => chs(_Ptr);

    internal static unsafe std.rv* ewm(std.rv* _Ptr) => _Ptr;

    internal static unsafe void ewn(std.arz* @al, std.rv* _Ptr) => chw(_Ptr);

    internal static unsafe std.ru* ewo(std.ru* _Ptr) => _Ptr;

    internal static unsafe void ewp(std.asc* @al, std.ru* _Ptr) => ckn(_Ptr);

    internal static unsafe std.rp* ewq(std.rp* _Ptr) => _Ptr;

    internal static unsafe void ewr(std.asf* @al, std.rp* _Ptr) => cid(_Ptr);

    internal static unsafe std.qh* ews(std.qh* _Ptr) => _Ptr;

    internal static unsafe void ewt(std.asi* @al, std.qh* _Ptr) => cwo(_Ptr);

    internal static unsafe std.ie* ewu(std.ie* _Ptr) => _Ptr;

    /// <summary>
    /// Single-element form of etd, with the same zero check.
    /// </summary>
    internal static unsafe void ewv(std.anm* @al, std.ie* _Ptr)
    {
        int value = *(int*)_Ptr;
        if (value != 0)
            cwq((std.apg*)_Ptr, value);
    }

    internal static unsafe std.qe* eww(std.qe* _Ptr) => _Ptr;

    internal static unsafe void ewx(std.asl* @al, std.qe* _Ptr) => cww(_Ptr);

    internal static unsafe std.kw* ewy(std.kw* _Ptr) => _Ptr;

    /// <summary>
    /// Single-element form of etf, with the same zero check.
    /// </summary>
    internal static unsafe void ewz(std.anp* @al, std.kw* _Ptr)
    {
        int value = *(int*)_Ptr;
        if (value != 0)
            cwy((std.aoo*)_Ptr, value);
    }

    internal static unsafe std.pr* exa(std.pr* _Ptr) => _Ptr;

    /// <summary>
    /// Single-element form of etg, with the same zero check.
    /// </summary>
    internal static unsafe void exb(std.aso* @al, std.pr* _Ptr)
    {
        int value = *(int*)_Ptr;
        if (value != 0)
            dae((std.auz*)_Ptr, value);
    }

    internal static unsafe std.og* exc(std.og* _Ptr) => _Ptr;

    internal static unsafe void exd(std.ass* @al, std.og* _Ptr) => cje(_Ptr);

    internal static unsafe std.qi* exe(std.qi* _Ptr) => _Ptr;

    internal static unsafe void exf(std.asv* @al, std.qi* _Ptr) => cji(_Ptr);

    internal static unsafe std.nk* exg(std.nk* _Ptr) => _Ptr;

    internal static unsafe void exh(std.asy* @al, std.nk* _Ptr) => cjp(_Ptr);

    internal static unsafe std.lb* exi(std.lb* _Ptr) => _Ptr;

    /// <summary>
    /// Single-element form of etk, with the same zero check.
    /// </summary>
    internal static unsafe void exj(std.atc* @al, std.lb* _Ptr)
    {
        int value = *(int*)_Ptr;
        if (value != 0)
            cxv((std.aop*)_Ptr, value);
    }

    internal static unsafe std.im* exk(std.im* _Ptr) => _Ptr;

    internal static unsafe void exl(std.atg* @al, std.im* _Ptr) => ckk(_Ptr);

    internal static unsafe std.hy* exm(std.hy* _Ptr) => _Ptr;

    internal static unsafe void exn(std.atj* @al, std.hy* _Ptr) => cky(_Ptr);

    internal static unsafe std.lo* exo(std.lo* _Ptr) => _Ptr;

    internal static unsafe void exp(std.atn* @al, std.lo* _Ptr) => cmd(_Ptr);

    internal static unsafe std.to* exq(std.to* _Ptr) => _Ptr;

    internal static unsafe void exr(std.atq* @al, std.to* _Ptr) => clh(_Ptr);

    internal static unsafe std.gb* exs(std.gb* _Ptr) => _Ptr;

    internal static unsafe void ext(std.atv* @al, std.gb* _Ptr) => clo(_Ptr);

    /// <summary>
    /// long and int elements get no per-element work, so exv and exx have empty bodies while exu
    /// and exw still return their pointer unchanged.
    /// </summary>
    internal static unsafe long* exu(long* _Ptr) => _Ptr;

    internal static unsafe void exv(std.aty* @al, long* _Ptr)
    {
    }

    internal static unsafe int* exw(int* _Ptr) => _Ptr;

    internal static unsafe void exx(std.auc* @al, int* _Ptr)
    {
    }

    internal static unsafe std.ea* exy(std.ea* _Ptr) => _Ptr;

    internal static unsafe void exz(std.auf* @al, std.ea* _Ptr) => clz(_Ptr);

    internal static unsafe std.j* eya(std.j* _Ptr) => _Ptr;

    internal static unsafe std.cn* eyc(std.cn* _Ptr) => _Ptr;

    internal static unsafe void eyd(std.auo* @al, std.cn* _Ptr) => cmo(_Ptr);

    internal static unsafe std.cj* eye(std.cj* _Ptr) => _Ptr;

    /// <summary>
    /// Calls fbk with 0, as dip and ett do.
    /// </summary>
    internal static unsafe void eyf(std.aur* @al, std.cj* _Ptr) => fbk(_Ptr, 0);

    internal static unsafe std.ez* eyg(std.ez* _Ptr) => _Ptr;

    internal static unsafe void eyh(std.auu* @al, std.ez* _Ptr) => cmy(_Ptr);

    internal static unsafe std.bm* eyi(std.bm* _Ptr) => _Ptr;

    internal static unsafe void eyj(std.aux* @al, std.bm* _Ptr) => cnf(_Ptr);

    /// <summary>
    /// If _Ptr is not null, moves the first word of _Right into _Ptr and clears _Right, so the
    /// handle ends up stored only at _Ptr. With a null _Ptr nothing is written and _Right keeps its
    /// value.
    /// </summary>
    internal static unsafe void ezw(std.avc* @this, std.kc* _Ptr, std.kc* _Right)
    {
        if (_Ptr != null)
        {
            // The word is read before the source is cleared, so when _Ptr and _Right are the same
            // slot the value is written back and survives the move.
            int value = *(int*)_Right;
            *(int*)_Right = 0;
            *(int*)_Ptr = value;
        }
    }
}
