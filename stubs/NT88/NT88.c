/*
 * Stand-in for the USB key and its native library NT88, which can't be had on this machine.
 * It is built into libNT88.so and takes the calls of src/NT88API.cs. The plugged-in key is
 * described by the environment: NT88_IDENTIFY (identify code; unset means no key is plugged in),
 * NT88_HARDWARE_ID (hardware serial) and NT88_PASSWORD (login password). Its data area is held in
 * memory while the program runs, and its 3DES is done with OpenSSL's libcrypto. Every licence
 * number is refused.
 */
#include <stdlib.h>
#include <string.h>
#include <openssl/evp.h>

#define NT88_ERR_NOT_FOUND     1  /* no key plugged in, or another identify code */
#define NT88_ERR_NO_KEY        2  /* no key has been found */
#define NT88_ERR_PASSWORD      3  /* wrong login password */
#define NT88_ERR_NOT_LOGGED_IN 4  /* the call needs a login */
#define NT88_ERR_RANGE         5  /* offset or length outside the data area */
#define NT88_ERR_LENGTH        6  /* 3DES length not a positive multiple of 8 */
#define NT88_ERR_CRYPTO        7  /* libcrypto failed */
#define NT88_ERR_LICENSE       8  /* licence number refused */

#define NT88_DATA_SIZE   256
#define NT88_SERIAL_MAX  32

static const unsigned char des_key[24] = "NT88 stand-in 3DES key!";
static unsigned char data_area[NT88_DATA_SIZE];
static int found;
static int logged_in;

static const char *key_value(const char *name)
{
    const char *value = getenv(name);
    return value ? value : "";
}

int NTFindFirst(const char *identify)
{
    const char *plugged = getenv("NT88_IDENTIFY");
    logged_in = 0;
    found = plugged != NULL && identify != NULL && strcmp(plugged, identify) == 0;
    return found ? 0 : NT88_ERR_NOT_FOUND;
}

int NTGetHardwareID(char *buffer)
{
    const char *serial = key_value("NT88_HARDWARE_ID");
    size_t length = strnlen(serial, NT88_SERIAL_MAX);
    if (!found)
        return NT88_ERR_NO_KEY;
    memcpy(buffer, serial, length);
    buffer[length] = '\0';
    return 0;
}

int NTLogin(const char *password)
{
    if (!found)
        return NT88_ERR_NO_KEY;
    logged_in = password != NULL && strcmp(password, key_value("NT88_PASSWORD")) == 0;
    return logged_in ? 0 : NT88_ERR_PASSWORD;
}

static int check_range(int offset, int length)
{
    if (!logged_in)
        return NT88_ERR_NOT_LOGGED_IN;
    if (offset < 0 || length < 0 || length > NT88_DATA_SIZE - offset)
        return NT88_ERR_RANGE;
    return 0;
}

int NTRead(int offset, int length, unsigned char *data)
{
    int rtn = check_range(offset, length);
    if (rtn == 0)
        memcpy(data, data_area + offset, length);
    return rtn;
}

int NTWrite(int offset, int length, const unsigned char *data)
{
    int rtn = check_range(offset, length);
    if (rtn == 0)
        memcpy(data_area + offset, data, length);
    return rtn;
}

static int des3_cbc(const unsigned char *iv, unsigned char *data, int length, int encrypt)
{
    EVP_CIPHER_CTX *ctx;
    int out_length, ok;
    if (!logged_in)
        return NT88_ERR_NOT_LOGGED_IN;
    if (length <= 0 || length % 8 != 0)
        return NT88_ERR_LENGTH;
    ctx = EVP_CIPHER_CTX_new();
    ok = ctx != NULL
        && EVP_CipherInit_ex(ctx, EVP_des_ede3_cbc(), NULL, des_key, iv, encrypt)
        && EVP_CIPHER_CTX_set_padding(ctx, 0)
        && EVP_CipherUpdate(ctx, data, &out_length, data, length)
        && out_length == length;
    EVP_CIPHER_CTX_free(ctx);
    return ok ? 0 : NT88_ERR_CRYPTO;
}

int NT3DESCBCEncrypt(const unsigned char *iv, unsigned char *data, int length)
{
    return des3_cbc(iv, data, length, 1);
}

int NT3DESCBCDecrypt(const unsigned char *iv, unsigned char *data, int length)
{
    return des3_cbc(iv, data, length, 0);
}

int NTCheckLicense(int license)
{
    (void)license;
    return NT88_ERR_LICENSE;
}

int NTLogout(void)
{
    if (!found)
        return NT88_ERR_NO_KEY;
    logged_in = 0;
    return 0;
}
