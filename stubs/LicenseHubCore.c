/*
 * Stand-in for LicenseHubCore, the native runtime that talks to the USB hardware keys
 * ("dongles"). Neither that runtime nor a key is on these machines: this library exports the
 * twelve functions that LicenseHubCaller imports, and describes the keys from a text file whose
 * path is in the environment variable LICENSEHUB_KEYS. Its lines:
 *
 *   feature NAME                   a feature that the runtime knows
 *   key SERIAL INTERNAL-NBR NAME   a key that is plugged in; NAME runs to the end of the line
 *   enable NAME                    the last key holds that feature enabled
 *
 * Blank lines and lines starting with '#' are skipped. No variable or no file: no key is plugged
 * in. RefreshDongleList reads the file again. Activation always fails: a real key accepts only
 * the codes that its maker signs, and this stand-in writes nothing.
 *
 * Integer results are -1 on failure, with the text given by GetLastErrorText. String functions
 * fill an ANSI buffer of *capacity characters; when it is too small, they write the capacity
 * needed back and fail, so that the caller retries with a larger buffer.
 */
#define _GNU_SOURCE
#include <stdarg.h>
#include <stdbool.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef struct
{
  uint32_t serial;
  char *internalKeyNbr;
  char *name;
  int *enabled; /* indexes in features_s */
  int enabledCount;
} Key;

static char **features_s = NULL;
static int featureCount_s = 0;
static Key *keys_s = NULL;
static int keyCount_s = 0;
static char lastError_s[1024] = "";

static int Fail(const char *format, ...)
{
  va_list args;
  va_start(args, format);
  vsnprintf(lastError_s, sizeof lastError_s, format, args);
  va_end(args);
  return -1;
}

static void Clear(void)
{
  for (int i = 0; i < featureCount_s; ++i)
    free(features_s[i]);
  for (int i = 0; i < keyCount_s; ++i)
  {
    free(keys_s[i].internalKeyNbr);
    free(keys_s[i].name);
    free(keys_s[i].enabled);
  }
  free(features_s);
  free(keys_s);
  features_s = NULL;
  keys_s = NULL;
  featureCount_s = keyCount_s = 0;
}

static int FindFeature(const char *name)
{
  for (int i = 0; i < featureCount_s; ++i)
    if (strcmp(features_s[i], name) == 0)
      return i;
  return -1;
}

static bool Holds(const Key *key, int feature)
{
  for (int i = 0; i < key->enabledCount; ++i)
    if (key->enabled[i] == feature)
      return true;
  return false;
}

/* Copies text into output when it fits; else writes the capacity needed back. */
static bool Fits(const char *text, char *output, uint32_t *capacity)
{
  uint32_t needed = (uint32_t)strlen(text) + 1;
  if (needed > *capacity)
  {
    *capacity = needed;
    return false;
  }
  memcpy(output, text, needed);
  return true;
}

static int CopyOut(const char *text, char *output, uint32_t *capacity)
{
  if (Fits(text, output, capacity))
    return 0;
  return Fail("The buffer is too small: %u characters are needed.", *capacity);
}

static const Key *GetKey(uint32_t index)
{
  if (index >= (uint32_t)keyCount_s)
  {
    Fail("No dongle at index %u.", index);
    return NULL;
  }
  return &keys_s[index];
}

/* Reads one line of the keys file into the lists; false when the line cannot be read. */
static bool ReadLine(char *line)
{
  line[strcspn(line, "\r\n")] = '\0';
  line += strspn(line, " \t");
  if (*line == '\0' || *line == '#')
    return true;
  char *value = line + strcspn(line, " \t");
  if (*value != '\0')
    *value++ = '\0';
  value += strspn(value, " \t");
  if (*value == '\0')
    return false;

  if (strcmp(line, "feature") == 0)
  {
    if (FindFeature(value) != -1)
      return false;
    features_s = realloc(features_s, (featureCount_s + 1) * sizeof *features_s);
    features_s[featureCount_s++] = strdup(value);
    return true;
  }
  if (strcmp(line, "key") == 0)
  {
    char *end;
    unsigned long serial = strtoul(value, &end, 10);
    char internalKeyNbr[64];
    int used = 0;
    if (end == value || (*end != ' ' && *end != '\t') || sscanf(end, " %63s %n", internalKeyNbr, &used) != 1 || end[used] == '\0')
      return false;
    Key key = { (uint32_t)serial, strdup(internalKeyNbr), NULL, NULL, 0 };
    /* The name carries the serial number, as the program expects. */
    if (asprintf(&key.name, "%s (%lu)", end + used, serial) < 0)
      return false;
    keys_s = realloc(keys_s, (keyCount_s + 1) * sizeof *keys_s);
    keys_s[keyCount_s++] = key;
    return true;
  }
  if (strcmp(line, "enable") == 0)
  {
    int feature = FindFeature(value);
    if (keyCount_s == 0 || feature == -1)
      return false;
    Key *key = &keys_s[keyCount_s - 1];
    key->enabled = realloc(key->enabled, (key->enabledCount + 1) * sizeof *key->enabled);
    key->enabled[key->enabledCount++] = feature;
    return true;
  }
  return false;
}

int RefreshDongleList(void)
{
  Clear();
  const char *path = getenv("LICENSEHUB_KEYS");
  FILE *file = (path != NULL && *path != '\0') ? fopen(path, "r") : NULL;
  if (file == NULL)
    return 0;

  char *line = NULL;
  size_t size = 0;
  int result = 0;
  for (int number = 1; getline(&line, &size, file) != -1; ++number)
  {
    if (!ReadLine(line))
    {
      Clear();
      result = Fail("Line %d of the keys file %s cannot be read.", number, path);
      break;
    }
  }
  free(line);
  fclose(file);
  return result;
}

int GetFeatureCount(void)
{
  return featureCount_s;
}

int GetFeatureName(uint32_t index, char *output, uint32_t *capacity)
{
  if (index >= (uint32_t)featureCount_s)
    return Fail("No feature at index %u.", index);
  return CopyOut(features_s[index], output, capacity);
}

int GetDongleCount(void)
{
  return keyCount_s;
}

int GetDongleSerialNbr(uint32_t index, uint32_t *serial)
{
  const Key *key = GetKey(index);
  if (key == NULL)
    return -1;
  *serial = key->serial;
  return 0;
}

int GetDongleInternalKeyNbr(uint32_t index, char *output, uint32_t *capacity)
{
  const Key *key = GetKey(index);
  return key == NULL ? -1 : CopyOut(key->internalKeyNbr, output, capacity);
}

int GetDongleName(uint32_t index, char *output, uint32_t *capacity)
{
  const Key *key = GetKey(index);
  return key == NULL ? -1 : CopyOut(key->name, output, capacity);
}

int ActivateDongle(uint32_t index, const char *activationCode)
{
  const Key *key = GetKey(index);
  if (key == NULL)
    return -1;
  return Fail("The dongle %u refused the activation code %s.", key->serial, activationCode);
}

int IsDongleEmpty(uint32_t index)
{
  const Key *key = GetKey(index);
  return key == NULL ? -1 : key->enabledCount == 0;
}

int IsFeatureAvailable(const char *feature)
{
  int found = FindFeature(feature);
  if (found == -1)
    return Fail("Unknown feature %s.", feature);
  for (int i = 0; i < keyCount_s; ++i)
    if (Holds(&keys_s[i], found))
      return 1;
  return 0;
}

int IsFeatureAvailableOnDongle(uint32_t index, const char *feature)
{
  const Key *key = GetKey(index);
  if (key == NULL)
    return -1;
  int found = FindFeature(feature);
  if (found == -1)
    return Fail("Unknown feature %s.", feature);
  return Holds(key, found);
}

bool GetLastErrorText(char *output, uint32_t *capacity)
{
  return Fits(lastError_s, output, capacity);
}
