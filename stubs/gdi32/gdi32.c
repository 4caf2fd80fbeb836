/* Stand-in for Windows GDI (gdi32.dll): the three device-context calls that GaldeVik's
   DrawingRenderer makes around the CAD engine's drawing, which Mono's gdi32 (libgdiplus) lacks.
   The program's TordaBex.exe.config maps them here. The CAD engine (stubs/Teigha) draws nothing
   on the device context, so no clip region is kept: SaveDC numbers the saved states,
   IntersectClipRect answers the kind of region the rectangle gives (SIMPLEREGION, or NULLREGION
   when it is empty) and RestoreDC goes back to a saved state (a negative one counts back). */

static int saved;

int SaveDC(void *hdc)
{
    return ++saved;
}

int IntersectClipRect(void *hdc, int left, int top, int right, int bottom)
{
    return left < right && top < bottom ? 2 : 1;
}

int RestoreDC(void *hdc, int saveddc)
{
    if (saveddc < 0)
        saveddc = saved + 1 + saveddc;
    if (saveddc < 1 || saveddc > saved)
        return 0;
    saved = saveddc - 1;
    return 1;
}
